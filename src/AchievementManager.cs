using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the saved achievement counters and tells UIManager of each skin they unlock.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public static AchievementManager instance;

    public Achievement[] achievements;

    private void Awake()
    {
        instance = this;
    }

    public int GetData(AchievementKeys key)
    {
        return PlayerPrefs.GetInt(key.ToString());
    }

    /// <summary>
    /// Only an achievement that this addition completes unlocks its skin, so each unlocks once.
    /// </summary>
    public void AddData(AchievementKeys key, int amount)
    {
        List<Achievement> open = achievements.Where(a => a.GetRealCurrentState() < a.target).ToList();
        PlayerPrefs.SetInt(key.ToString(), GetData(key) + amount);
        foreach (Achievement achievement in open)
        {
            if (achievement.GetRealCurrentState() >= achievement.target)
                UIManager.instance.UnlockSkin(achievement.skinId);
        }
    }

    public Achievement GetAchievementForSkin(string id)
    {
        return achievements.FirstOrDefault(a => a.skinId == id);
    }
}
