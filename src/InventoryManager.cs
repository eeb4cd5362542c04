using System;
using UnityEngine;

[Serializable]
public class BallParameters
{
    public string id;
    public Sprite homeSprite;
    /// <summary>
    /// I18N keys: 0 and 1 for multipliers 1 and 2, 2 when burning, 3 and up picked at random.
    /// </summary>
    public string[] PerfectStrings;
}

/// <summary>
/// The balls, which are unlocked and which one is chosen (saved, the first at start).
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public static InventoryManager instance;

    [Serializable]
    public class EditorReferences
    {
        public BallParameters[] ballParameters;
    }

    public EditorReferences references = new EditorReferences();

    private void Awake()
    {
        instance = this;
    }

    public BallParameters CurrentBallParameters()
    {
        return references.ballParameters[PlayerPrefs.GetInt("ball")];
    }

    public Sprite GetSpriteFromSkinId(string id)
    {
        foreach (BallParameters ball in references.ballParameters)
        {
            if (ball.id == id)
                return ball.homeSprite;
        }
        return null;
    }

    /// <summary>
    /// A ball with no achievement is unlocked from the start, any other once its achievement is
    /// complete. Used by SkinUI too.
    /// </summary>
    public bool IsUnlocked(int index)
    {
        Achievement achievement = AchievementManager.instance.GetAchievementForSkin(references.ballParameters[index].id);
        return achievement == null || achievement.GetRealCurrentState() >= achievement.target;
    }

    public int UnlockedSkinCount()
    {
        int count = 0;
        for (int i = 0; i < references.ballParameters.Length; i++)
        {
            if (IsUnlocked(i))
                count++;
        }
        return count;
    }

    /// <summary>
    /// A locked ball can't be chosen.
    /// </summary>
    public void SelectBall(int index)
    {
        if (IsUnlocked(index))
            PlayerPrefs.SetInt("ball", index);
    }
}
