/*
 * Runs the game's UI as a state machine. ChangeState records the previous state and calls one
 * handler, which shows a screen and toggles the character background. Button and gameplay
 * callbacks forward to GameManager or to the Game screen. Each unlocked skin id is queued for a
 * menu pop-up. During play it also gets an in-game notice, one at a time, and ids that arrive
 * while a notice is up wait in waitingForNotif. Start loads the best score, initialises the skin
 * and challenge screens and enters MENU.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Telretor.Application.Screens;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    private static TweenCallback callback1, callback2;
    private Tween bloomTween;
    private Tween bumpTween;
    private string currentSkinId;

    public static UIManager instance;

    private bool isHomeCompressed;

    /// <summary>
    /// Set while a round is played. UnlockSkin shows in-game notices only while this is true.
    /// </summary>
    private bool isInGame;
    /// <summary>
    /// True while a new-skin notice is on screen. ResetNotifyState, OnMenu, OnGame and OnFinish
    /// clear it.
    /// </summary>
    private bool showingNotif;
    private float skinNotifStartY;
    private float skinPopUpStartY;
    /// <summary>
    /// Ids still owed a menu pop-up. ShowAllMissingSkins always takes the first one.
    /// </summary>
    private List<string> skinToUnlock = new List<string>();
    /// <summary>
    /// Ids unlocked while a notice was showing, kept in arrival order.
    /// </summary>
    private List<string> waitingForNotif = new List<string>();
    private Tween vignetteTween;
    private int score, bestScore;

    public Menu menu;
    public SettingUI settingUi;
    public SkinUI skinUi;
    public ChallengeUI challengeUi;
    public Game game;
    public Revive revive;
    [HideInInspector]
    public State state, previousState;
    [SerializeField]
    public EditorReferences references = new EditorReferences();

    private void Awake()
    {
        // There is no duplicate check, so the last UIManager to wake becomes instance.
        instance = this;
    }

    #region BUTTON CALLBACKS

    public void CALLBACK_BUTTON_OnAcceptRewardedVideo()
    {
        GameManager.instance.OnAcceptRewardedVideo();
    }

    public void CALLBACK_BUTTON_OnDeclineRewardedVideo()
    {
        GameManager.instance.OnDeclineRewardedVideo();
    }


    public void CALLBACK_BUTTON_RestartGame()
    {
        // This only clears the in-game flag and leaves the state unchanged.
        isInGame = false;
    }

    public void CALLBACK_BUTTON_RestartGameAfterChallenge()
    {
        this.CALLBACK_BUTTON_RestartGame();
    }

    public void CALLBACK_BUTTON_ToggleVibration()
    {
        // The new value is saved under "Vibrations" so it persists between sessions.
        GameManager.instance.enableVibrations = !GameManager.instance.enableVibrations;
        PlayerPrefsX.SetBool("Vibrations", GameManager.instance.enableVibrations);
    }

    public void CALLBACK_BUTTON_UnpauseGame()
    {
        GameManager.instance.ResumeAllElements();
    }

    #endregion

    #region CALLBACKS

    public void ChallengeEnd(bool success)
    {
        game.ChallengeEnd(success);
    }

    public void ChallengeStart()
    {
        // This goes through ChangeState, so OnGame runs and previousState records the screen it
        // came from.
        ChangeState(State.GAME);
    }

    /// <summary>
    /// Sets state directly, so OnChallenge does not run and previousState keeps its old value.
    /// </summary>
    public void BackToChallenge(bool succ)
    {
        state = State.CHALLENGE;
        challengeUi.BackToChallenge(succ);
    }

    public void FlashScreen(Color color)
    {
    }

    public void GameOver()
    {
        game.Hide(null);
        game.StopBumpTween();
        GameManager.instance.GameExit();
        GameManager.instance.OnExitGameMode();
        ChangeState(State.MENU);
    }

    /// <summary>
    /// Unlike GameOver, this does not tell GameManager that the game ended or the mode exited.
    /// </summary>
    public void GameQuit()
    {
        game.Hide(null);
        game.StopBumpTween();
        ChangeState(State.MENU);
    }

    public void GameStart()
    {
        isInGame = true;
    }

    public void SetBestScore(int s)
    {
        bestScore = s;
    }

    public void SetChainPerfect(int chain)
    {
        game.SetChainPerfect(chain);
    }

    public void SetScore(int s)
    {
        score = s;
        game.SetScore(s);
    }

    public void SetTimer(float currentTime, float maxTime)
    {
        game.SetTimer(currentTime, maxTime);
    }

    public void ShakeScreen()
    {
        references.mainCamera.DOShakePosition(0.5f, 0.7f);
    }

    public void ShowAllMissingSkins()
    {
        // SkinPopUp calls back here for ids without a sprite, so those are skipped. With [a, b]
        // where only b has a sprite, a is removed and b's pop-up is shown.
        if (skinToUnlock.Count > 0)
            SkinPopUp(skinToUnlock[0]);
    }

    public void ShowPerfect(Vector3 position, int multiplier, bool burning)
    {
        game.ShowPerfect(position, multiplier, burning);
    }

    public void ShowRewardedVideoPrompt()
    {
        game.StopBumpTween();
        // OnRevive shows the revive screen once the state becomes REVIVE.
        ChangeState(State.REVIVE);
    }

    public void ShowScorePlus(Vector3 position, int value)
    {
        game.ShowScorePlus(position, value);
    }

    public void ShowTimeOut(bool state)
    {
        game.ShowTimeOut(state);
    }

    public void SkinNotification(string id)
    {
        // The flag is raised first and stays raised only if a notice is actually shown.
        showingNotif = true;
        // The id leaves the waiting list whether it came from there or straight from UnlockSkin.
        if (waitingForNotif.Contains(id))
            waitingForNotif.Remove(id);
        if (InventoryManager.instance.GetSpriteFromSkinId(id) != null)
            game.ShowNewBallNotice(id);
        else
        {
            // With no sprite there is no notice, so the next waiting id is tried. With waiting [x,
            // y] where x has no sprite, x is dropped and y is shown.
            showingNotif = false;
            if (waitingForNotif.Count > 0)
                SkinNotification(waitingForNotif[0]);
        }
    }
    public void SkinPopUp(string id)
    {
        // Remove just returns false if the id is absent, so repeat calls are harmless.
        skinToUnlock.Remove(id);
        if (InventoryManager.instance.GetSpriteFromSkinId(id) != null)
            menu.SkinPopUp(id);
        else
            ShowAllMissingSkins();
    }

    #endregion

    #region MONOBEHAVIUOR

    void Start()
    {
        // GetInt returns 0 when "best" has never been saved.
        bestScore = PlayerPrefs.GetInt("best");
        score = 0;
        skinUi.InitSkinUI();
        challengeUi.InitChallengeUI();
        // The state is still NONE here, so OnMenu runs and previousState becomes NONE.
        ChangeState(State.MENU);
    }

    #endregion

    #region STATE MACHINE

    [Serializable]
    public class EditorReferences
    {
        [Header("Home")]
        public Camera mainCamera;
        public Image backgroundFlash;
        public GameObject imgChrBg;
        [Header("Menu")]
        public Text txtBestTitle;
        public Text txtBestTitleShape;
        public Text txtBest;
        public Text txtBestShape;
        [Header("Game")]
        public Text txtScore;
        public Text txtScoreShape;
        public float maxBloom = 10;
        public float maxVignette = 0.4f;
        public float minBloom = 0.01f;
        public float minVignette = 0.01f;
    }

    /// <summary>
    /// STORE and PROMOTION have no handler in ChangeState. Entering them only records the state.
    /// </summary>
    public enum State
    {
        NONE = 0,
        MENU = 1,
        SETTING = 2,
        SKIN = 3,
        CHALLENGE = 4,
        GAME = 5,
        FINISH = 6,
        REVIVE = 7,
        STORE = 8,
        PROMOTION = 9
    }

    /// <summary>
    /// A request for the current state does nothing, so a screen's handler never runs twice in a
    /// row. NONE means go back to previousState. For example, MENU then SETTING then
    /// ChangeState() returns to MENU, and previousState becomes SETTING.
    /// </summary>
    public virtual void ChangeState(State state = State.NONE, int parameter = 0)
    {
        // If previousState is also NONE, as right after Start, the state becomes NONE and no
        // handler runs.
        if (state == State.NONE)
            state = previousState;
        if (this.state != state)
        {
            // previousState is updated before the switch, so a second ChangeState() swaps back
            // and forth between the last two states.
            previousState = this.state;
            this.state = state;
            switch (this.state)
            {
                case State.MENU:
                    OnMenu(parameter);
                    break;
                case State.SETTING:
                    OnSetting(parameter);
                    break;
                case State.SKIN:
                    OnSkin(parameter);
                    break;
                case State.CHALLENGE:
                    OnChallenge(parameter);
                    break;
                case State.GAME:
                    OnGame(parameter);
                    break;
                case State.FINISH:
                    OnFinish(parameter);
                    break;
                case State.REVIVE:
                    OnRevive(parameter);
                    break;
                // No screen is shown for these states.
                case State.STORE:
                    break;
                case State.PROMOTION:
                    break;
            }
        }
    }

    private void OnMenu(int parameter)
    {
        // The character background is shown on every menu-style screen and hidden only by OnGame.
        references.imgChrBg.SetActive(true);
        isInGame = false;
        showingNotif = false;
        challengeUi.Hide(null);
        menu.Show(null);
    }

    private void OnSetting(int parameter)
    {
        references.imgChrBg.SetActive(true);
        settingUi.Show(null);
    }

    private void OnSkin(int parameter)
    {
        references.imgChrBg.SetActive(true);
        skinUi.Show(null);
    }

    private void OnChallenge(int parameter)
    {
        references.imgChrBg.SetActive(true);
        challengeUi.Show(null);
    }

    private void OnGame(int parameter)
    {
        // The background is turned off so it does not cover gameplay.
        references.imgChrBg.SetActive(false);
        isInGame = true;
        showingNotif = false;
        game.Show(null);
    }

    private void OnFinish(int parameter)
    {
        isInGame = false;
        showingNotif = false;
        GameManager.instance.EndDefaultGame();
        // The menu appears only after the game screen's hide callback fires, so the two screens
        // never show together.
        game.Hide(() =>
        {
            menu.Show(null);
        });
    }

    public int GetScore()
    {
        return score;
    }

    public int GetBestScore()
    {
        return bestScore;
    }

    /// <summary>
    /// This only clears the flag. Ids left in waitingForNotif stay queued, and the next in-game
    /// unlock shows its notice at once.
    /// </summary>
    public void ResetNotifyState()
    {
        showingNotif = false;
    }
    private void OnRevive(int parameter)
    {
        revive.Show(null);
    }

    public void UnlockSkin(string id)
    {
        // Every id is queued for a menu pop-up. An in-game notice is added only during play.
        skinToUnlock.Add(id);
        if (isInGame)
        {
            if (showingNotif)
                waitingForNotif.Add(id);
            else
                SkinNotification(id);
        }
    }
    #endregion

    #region TIMER

    public void SetTimerBarShow(bool show)
    {
        game.SetTimerBarShow(show);
    }

    #endregion

    public void OnAcceptRewardedVideo()
    {
        GameManager.instance.OnAcceptRewardedVideo();
    }

    public bool IsGameOver()
    {
        // Only FINISH counts; REVIVE is not treated as game over.
        return state == State.FINISH;
    }

    public void ShowMeteorJarHelp()
    {
        game.ShowMeteorJarHelp();
    }

    public void HideMeteorJarHelp()
    {
        game.HideMeteorJarHelp();
    }

    public void UpdateGameBg()
    {
        // The two greys are 246/255 and 64/255 on each channel.
        int i = GameManager.instance.bgIndex;

        Color colorWhite = new Color(0.9647059f, 0.9647059f, 0.9647059f);
        Color colorBlack = new Color(0.2509804f, 0.2509804f, 0.2509804f);

        // For bgIndex 0 or 5, the text is light and its shape outline dark. For any other index
        // the pair is swapped, so bgIndex 2 gives dark score text on a light shape.
        if (i == 0 || i == 5)
        {
            this.references.txtBestTitle.color = colorWhite;
            this.references.txtBestTitleShape.color = colorBlack;
            this.references.txtBest.color = colorWhite;
            this.references.txtBestShape.color = colorBlack;
            this.references.txtScore.color = colorWhite;
            this.references.txtScoreShape.color = colorBlack;
        }
        else
        {
            this.references.txtBestTitle.color = colorBlack;
            this.references.txtBestTitleShape.color = colorWhite;
            this.references.txtBest.color = colorBlack;
            this.references.txtBestShape.color = colorWhite;
            this.references.txtScore.color = colorBlack;
            this.references.txtScoreShape.color = colorWhite;
        }
    }
}
