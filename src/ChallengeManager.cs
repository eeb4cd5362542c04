using UnityEngine;

/// <summary>
/// The challenges and which are complete (saved).
/// </summary>
public class ChallengeManager : MonoBehaviour
{
    public static ChallengeManager instance;

    public int challengeCount;
    public int currentChallenge;

    private void Awake()
    {
        instance = this;
    }

    public int GetChallengeCount()
    {
        return challengeCount;
    }

    /// <summary>
    /// Used by ChallengeUI to mark the completed ones.
    /// </summary>
    public bool IsComplete(int index)
    {
        return PlayerPrefs.GetInt("challenge" + index) == 1;
    }

    public int GetCompleteChallengeCount()
    {
        int count = 0;
        for (int i = 0; i < challengeCount; i++)
        {
            if (IsComplete(i))
                count++;
        }
        return count;
    }

    public void CompleteChallenge(int index)
    {
        PlayerPrefs.SetInt("challenge" + index, 1);
    }
}
