using UnityEngine;

/// <summary>
/// Starts and ends the default game and carries the choices the screens read.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public bool enableVibrations;
    public bool infiniteSwish;
    public int bgIndex;
    public bool isPlaying;

    private void Awake()
    {
        instance = this;
        enableVibrations = PlayerPrefsX.GetBool("Vibrations", true);
    }

    public void StartDefaultGame()
    {
        UIManager.instance.SetScore(0);
        UIManager.instance.SetChainPerfect(0);
        UIManager.instance.GameStart();
        isPlaying = true;
    }

    public void GameExit()
    {
        isPlaying = false;
    }

    public void OnExitGameMode()
    {
        infiniteSwish = false;
    }

    public void ResumeAllElements()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// A beaten best score is saved under "best", which UIManager.Start reads.
    /// </summary>
    public void EndDefaultGame()
    {
        GameExit();
        int score = UIManager.instance.GetScore();
        if (score > UIManager.instance.GetBestScore())
        {
            PlayerPrefs.SetInt("best", score);
            UIManager.instance.SetBestScore(score);
        }
    }

    public void GameOver()
    {
        UIManager.instance.ChangeState(UIManager.State.FINISH);
    }

    /// <summary>
    /// The watched video counts for the VideoAd achievements, and the game goes on.
    /// </summary>
    public void OnAcceptRewardedVideo()
    {
        AchievementManager.instance.AddData(AchievementKeys.VideoAd, 1);
        UIManager.instance.ChangeState(UIManager.State.GAME);
    }

    public void OnDeclineRewardedVideo()
    {
        GameOver();
    }
}
