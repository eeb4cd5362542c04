using UnityEngine;

public enum AchievementKeys
{
    VideoAd
}

/// <summary>
/// Unlocks the ball skinId once GetRealCurrentState reaches target.
/// </summary>
public abstract class Achievement : MonoBehaviour
{
    public string skinId;
    public int target;
    /// <summary>
    /// An I18N key.
    /// </summary>
    public string description;

    public abstract int GetRealCurrentState();

    public string GetDescription()
    {
        return I18NManager.Instance.GetValue(description);
    }
}
