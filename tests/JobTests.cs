/*
 * Plays the example's scene through its screen handlers and checks what each screen shows. Each
 * test calls Load, lets time pass with scene.Wait, and reads positions, fill amounts, texts,
 * sprites and active flags off the scene's references. The assembly runs no tests in parallel, and
 * RuleTests shares the scene collection, because the managers, PlayerPrefs and Time.timeScale are
 * static and a test running beside another would see its state.
 */
using System;
using System.IO;
using Example;
using Telretor;
using Telretor.Entities;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telretor.Tests
{
    /// <summary>
    /// One test a job, through the example's scene and frames. The game keeps static singletons,
    /// so every test starts from cleared PlayerPrefs and a new scene.
    /// </summary>
    [Collection("scene")]
    public class JobTests
    {
        /// <summary>
        /// PlayerPrefs is an in-memory dictionary and Time.timeScale a static field, and both
        /// outlive a test, so they are reset before the new scene is built.
        /// </summary>
        public static Scene Load()
        {
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            return Scene.Load();
        }

        /// <summary>
        /// Reads only the object's own flag; objects here have no hierarchy, so a hidden parent
        /// never hides a child.
        /// </summary>
        public static bool Active(Component component)
        {
            return component.gameObject.activeSelf;
        }

        [Fact]
        public void StartsOnTheMenu()
        {
            Load();
            // Progress goes in through the managers, and the best score goes straight into
            // PlayerPrefs, all before the scene under test is built; the scene from the first Load
            // is not used.
            ChallengeManager.instance.CompleteChallenge(1);
            AchievementManager.instance.AddData(AchievementKeys.VideoAd, 1);
            PlayerPrefs.SetInt("best", 40);
            Scene scene = Scene.Load();
            var menu = scene.menu.references;

            Assert.Equal(UIManager.State.MENU, scene.ui.state);
            Assert.True(Active(scene.menu));
            Assert.Equal("40", menu.txtTopScore.text);
            // One watched video is expected to fill two thirds of the skin bar, and one completed
            // challenge a third of the challenge bar.
            Assert.Equal(2 / 3f, menu.imgSkinFg.fillAmount, 3);
            Assert.Equal(1 / 3f, menu.imgChallengeFg.fillAmount, 3);
            // The settings image starts at 180. It is expected at -100 after 0.5 seconds with the
            // play button still hidden, at -35 after 0.7 seconds, and with all three buttons shown
            // by 0.85 seconds.
            Assert.Equal(180, Node_Position.GetPositionY(menu.imgSet));
            scene.Wait(0.5f);
            Assert.Equal(-100, Node_Position.GetPositionY(menu.imgSet), 1);
            Assert.False(Active(menu.btnPlay));
            scene.Wait(0.2f);
            Assert.Equal(-35, Node_Position.GetPositionY(menu.imgSet), 1);
            scene.Wait(0.15f);
            Assert.True(Active(menu.btnPlay) && Active(menu.btnSkin) && Active(menu.btnChallenge));
        }

        [Fact]
        public void SettingsToggleAndGoBack()
        {
            Scene scene = Load();
            var setting = scene.setting.references;
            // The change of screen is only checked after 0.3 seconds.
            scene.menu.OnSet();
            scene.Wait(0.3f);
            Assert.Equal(UIManager.State.SETTING, scene.ui.state);
            Assert.True(Active(scene.setting) && !Active(scene.menu));
            Assert.True(Active(setting.txtSoundOn) && Active(setting.txtVibrationOn));

            scene.setting.OnSound();
            Assert.Equal(Sound.State.Off, Sound.state);
            Assert.True(Active(setting.txtSoundOff) && !Active(setting.txtSoundOn));
            Assert.Same(setting.spOff, setting.btnSoundOn.GetComponent<UnityEngine.UI.Image>().sprite);
            // Turning the music off is expected to leave the sound state as OnSound left it.
            scene.setting.OnMusic();
            Assert.Equal(Sound.State.Off, Music.state);
            Assert.Equal(Sound.State.Off, Sound.state);
            scene.setting.OnVibration();
            Assert.False(scene.gm.enableVibrations);
            Assert.True(Active(setting.txtVibrationOff) && !Active(setting.txtVibrationOn));

            scene.setting.OnHome();
            scene.Wait(0.3f);
            Assert.Equal(UIManager.State.MENU, scene.ui.state);
            Assert.True(Active(scene.menu) && !Active(scene.setting));
            // This scene is loaded without Load, so PlayerPrefs is kept; this checks that the
            // vibration choice outlives the scene.
            Assert.False(Scene.Load().gm.enableVibrations);
        }

        [Fact]
        public void DefaultGameShowsTheHud()
        {
            Scene scene = Load();
            var texts = scene.game.texts;
            // Debug.Log writes to Console here, so the output of OnPlay is caught. Stdout is put
            // back before the assert, so a failing assert can't leave it redirected.
            var stdout = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            scene.menu.OnPlay();
            Console.SetOut(stdout);
            Assert.DoesNotContain("clipboard", log.ToString());
            Assert.Equal(UIManager.State.GAME, scene.ui.state);
            Assert.True(Active(scene.game) && !Active(scene.menu) && scene.gm.isPlaying);

            scene.ui.SetScore(12);
            Assert.Equal("12", texts.txtScore.text);
            // A chain of 3 reads PERFECT x3, and a chain of 0 hides the text.
            scene.ui.SetChainPerfect(3);
            Assert.Equal("PERFECT x3", texts.chainPerfectText.text);
            scene.ui.SetChainPerfect(0);
            Assert.False(Active(texts.chainPerfectText));

            scene.ui.ShowScorePlus(Vector3.one, 5);
            Assert.Equal("+5", texts.txtAddScore.text);
            // One perfect shot at (1, 4, 0) reads SWISH! with its container at y 300. Within 0.5
            // seconds that container is expected to rise to 500, the score pop-up to reach 700,
            // and both to be hidden.
            scene.ui.ShowPerfect(new Vector3(1, 4, 0), 1, false);
            Assert.Equal("SWISH!", texts.good.text);
            Assert.Equal(300, Node_Position.GetPositionY(scene.game.goodContainer));
            scene.Wait(0.5f);
            Assert.Equal(700, Node_Position.GetPositionY(scene.game.addScoreContainer), 1);
            Assert.Equal(500, Node_Position.GetPositionY(scene.game.goodContainer), 1);
            Assert.False(Active(scene.game.addScoreContainer) || Active(scene.game.goodContainer));

            // The notice takes the sprite of the named ball. It is expected near y -98 after 0.5
            // seconds and hidden after 4.5 seconds in all.
            scene.game.ShowNewBallNotice("ball2");
            Assert.Equal("ball2", scene.game.imgNewBall.sprite.name);
            scene.Wait(0.5f);
            Assert.Equal(-98, Node_Position.GetPositionY(scene.game.newBallNotice), 1);
            scene.Wait(4.0f);
            Assert.False(Active(scene.game.newBallNotice));
        }

        [Fact]
        public void TimerBarSwitchesAndPulsesBelowHalf()
        {
            Scene scene = Load();
            scene.menu.OnPlay();
            // 8 of 10 is above half, so the first bar shows, filled to 0.8.
            scene.ui.SetTimer(8, 10);
            Assert.True(Active(scene.game.imgBar1) && !Active(scene.game.imgBar2));
            Assert.Equal(0.8f, scene.game.imgBar1.fillAmount, 3);

            // 4 of 10 is below half, so the second bar shows and the container pulses. Its scale,
            // sampled at 0.25 and 0.75 seconds, lies inside 1.01..1.29 and is never at rest.
            scene.ui.SetTimer(4, 10);
            Assert.True(Active(scene.game.imgBar2) && !Active(scene.game.imgBar1));
            scene.Wait(0.25f);
            Assert.InRange(scene.game.timerBarContainer.transform.localScale.x, 1.01f, 1.29f);
            scene.Wait(0.5f);
            Assert.InRange(scene.game.timerBarContainer.transform.localScale.x, 1.01f, 1.29f);

            // Going back above half stops the pulse and puts the scale back to exactly 1 at once,
            // with no wait.
            scene.ui.SetTimer(6, 10);
            Assert.True(Active(scene.game.imgBar1));
            Assert.Equal(1, scene.game.timerBarContainer.transform.localScale.x);
            scene.ui.SetTimerBarShow(false);
            Assert.False(Active(scene.game.timerBarContainer));
        }

        [Fact]
        public void PauseResumeRestartAndMenu()
        {
            Scene scene = Load();
            scene.menu.OnPlay();
            // Even while paused, a score change is expected to bump the score to scale 1.3 within
            // 0.3 seconds, and to be back near 1 by 0.3 seconds after resuming.
            scene.game.PauseGame();
            Assert.True(Active(scene.game.pauseUi));
            scene.ui.SetScore(3);
            scene.Wait(0.3f);
            Assert.Equal(1.3f, scene.game.scoreContainer.transform.localScale.x);
            scene.game.ResumeGame();
            scene.Wait(0.3f);
            Assert.False(Active(scene.game.pauseUi));
            Assert.Equal(1, scene.game.scoreContainer.transform.localScale.x, 3);

            scene.game.PauseGame();
            // Restarting and going to the menu from pause must both set Time.timeScale back to 1.
            // Restart also resets the score text to 0 and hides the pause screen.
            scene.game.RestartGame();
            Assert.Equal(1, Time.timeScale);
            Assert.Equal("0", scene.game.texts.txtScore.text);
            Assert.True(scene.gm.isPlaying && !Active(scene.game.pauseUi));

            scene.game.PauseGame();
            scene.game.OnMenu();
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(UIManager.State.MENU, scene.ui.state);
            Assert.True(Active(scene.menu) && !Active(scene.game) && !scene.gm.isPlaying);
        }

        [Fact]
        public void ReviveByVideoThenGameOver()
        {
            Scene scene = Load();
            scene.menu.OnPlay();
            scene.ui.SetScore(12);
            // OnBuy on the revive prompt returns to the game and counts one watched video; the
            // game is still running 6 seconds later.
            scene.ui.ShowRewardedVideoPrompt();
            Assert.Equal(UIManager.State.REVIVE, scene.ui.state);
            Assert.True(Active(scene.revive));
            scene.revive.OnBuy();
            Assert.Equal(UIManager.State.GAME, scene.ui.state);
            Assert.Equal(1, AchievementManager.instance.GetData(AchievementKeys.VideoAd));
            scene.Wait(6);
            Assert.Equal(UIManager.State.GAME, scene.ui.state);

            // Left alone, the prompt is still up at 5 seconds and gone by 5.3 seconds. The run
            // then finishes on the menu, and its score of 12 becomes the best, both on screen and
            // in PlayerPrefs.
            scene.ui.ShowRewardedVideoPrompt();
            scene.Wait(5);
            Assert.Equal(UIManager.State.REVIVE, scene.ui.state);
            scene.Wait(0.3f);
            Assert.Equal(UIManager.State.FINISH, scene.ui.state);
            Assert.True(Active(scene.menu) && !Active(scene.game) && !Active(scene.revive));
            Assert.Equal("12", scene.menu.references.txtTopScore.text);
            Assert.Equal(12, PlayerPrefs.GetInt("best"));

            // A lower score afterwards must not replace the best: a fresh scene that keeps
            // PlayerPrefs still reads 12.
            scene.menu.OnPlay();
            scene.ui.SetScore(5);
            scene.gm.GameOver();
            Assert.Equal(12, Scene.Load().ui.GetBestScore());
        }

        [Fact]
        public void ChallengeWonAndLost()
        {
            Scene scene = Load();
            scene.menu.OnChallenge();
            Assert.Equal(UIManager.State.CHALLENGE, scene.ui.state);
            scene.challenge.OnChallenge(1);
            Assert.Equal(UIManager.State.GAME, scene.ui.state);
            Assert.True(Active(scene.game) && !Active(scene.challenge));

            // The end banner's text is checked after 0.3 seconds. Closing the banner goes back to
            // the challenge list, where a won challenge's button takes the done sprite.
            scene.ui.ChallengeEnd(true);
            scene.Wait(0.3f);
            Assert.Equal("CHALLENGE SUCCESS", scene.game.texts.chellengeEnd.text);
            Assert.True(Active(scene.game.nodeChallengeEnd));
            scene.game.OnClickChallengeEnd();
            Assert.Equal(UIManager.State.CHALLENGE, scene.ui.state);
            Assert.True(Active(scene.challenge) && !Active(scene.game));
            Assert.Same(scene.challenge.spDone, scene.challenge.btnChallenges[1].GetComponent<UnityEngine.UI.Image>().sprite);

            scene.challenge.OnChallenge(2);
            // A lost challenge leaves its button with no sprite.
            scene.ui.ChallengeEnd(false);
            scene.Wait(0.3f);
            Assert.Equal("CHALLENGE FAIL", scene.game.texts.chellengeEnd.text);
            scene.game.OnClickChallengeEnd();
            Assert.Null(scene.challenge.btnChallenges[2].GetComponent<UnityEngine.UI.Image>().sprite);

            scene.challenge.OnHome();
            Assert.Equal(UIManager.State.MENU, scene.ui.state);
            Assert.True(Active(scene.menu) && !Active(scene.challenge));
            // With one challenge won, the bar reads a third, as it does in StartsOnTheMenu.
            Assert.Equal(1 / 3f, scene.menu.references.imgChallengeFg.fillAmount, 3);
        }

        [Fact]
        public void SkinUnlockNoticePopUpAndSelect()
        {
            Scene scene = Load();
            var menu = scene.menu.references;
            scene.menu.OnPlay();
            // One video during a game unlocks ball1 and shows the in-game notice at once.
            AchievementManager.instance.AddData(AchievementKeys.VideoAd, 1);
            Assert.True(Active(scene.game.newBallNotice));
            Assert.Equal("ball1", scene.game.imgNewBall.sprite.name);

            // On game over, the menu pops up the new ball with its title, and the pop-up is
            // expected at y 0 after 0.5 seconds.
            scene.ui.GameOver();
            Assert.True(Active(menu.popNewBall));
            Assert.Equal("Watch a video to get this ball", menu.txtPopTitle.text);
            Assert.Equal("ball1", menu.imgNewBall.sprite.name);
            Assert.Equal(2 / 3f, menu.imgSkinFg.fillAmount, 3);
            scene.Wait(0.5f);
            Assert.Equal(0, Node_Position.GetPositionY(menu.popNewBall), 1);

            scene.menu.OnSkin();
            Assert.Equal(UIManager.State.SKIN, scene.ui.state);
            // The skin list shows ball1's sprite and the lock sprite for ball2; selecting the
            // locked ball keeps ball0 as the current ball.
            Assert.Equal("ball1", scene.skin.imgBalls[1].sprite.name);
            Assert.Same(scene.skin.spLock, scene.skin.imgBalls[2].sprite);
            scene.skin.OnSelect(2);
            Assert.Equal("ball0", InventoryManager.instance.CurrentBallParameters().id);
            // Selecting ball1 is expected to show on the menu once back home.
            scene.skin.OnSelect(1);
            scene.skin.OnHome();
            Assert.Equal(UIManager.State.MENU, scene.ui.state);
            Assert.Equal("ball1", menu.imgBall.sprite.name);
        }

        [Fact]
        public void SoundPlaysOnlyWhileOn()
        {
            Scene scene = Load();
            SoundManager sounds = SoundManager.Instance;
            // isPlaying stays true until Stop, so the source is stopped first; the scene is then
            // expected to play it again within 0.85 seconds.
            sounds.StopAudio(sounds.ballVsShield);
            scene.Wait(0.85f);
            Assert.True(sounds.ballVsShield.isPlaying);

            // ChangeState turns the sound off from its state at load. PlayAudio is then expected
            // to set volume and pitch but not start the source.
            Sound.ChangeState();
            sounds.StopAudio(sounds.fail);
            sounds.PlayAudio(sounds.fail, 0.5, 2);
            Assert.False(sounds.fail.isPlaying);
            Assert.Equal(0.5f, sounds.fail.volume);
            Assert.Equal(2f, sounds.fail.pitch);
        }

        [Fact]
        public void BackgroundSetsTextColours()
        {
            Scene scene = Load();
            // Color has no Equals of its own, so these compares go field by field and are exact,
            // with no tolerance for rounding.
            Color light = new Color(0.9647059f, 0.9647059f, 0.9647059f), dark = new Color(0.2509804f, 0.2509804f, 0.2509804f);
            // Background 5 gives a light best text and a dark score shape, and background 2 gives
            // the reverse.
            scene.gm.bgIndex = 5;
            scene.ui.UpdateGameBg();
            Assert.Equal(light, scene.ui.references.txtBest.color);
            Assert.Equal(dark, scene.ui.references.txtScoreShape.color);
            scene.gm.bgIndex = 2;
            scene.ui.UpdateGameBg();
            Assert.Equal(dark, scene.ui.references.txtBest.color);
            Assert.Equal(light, scene.ui.references.txtScoreShape.color);
        }

        [Fact]
        public void WordsComeFromTheFile()
        {
            Load();
            // ball2's description asks for three videos, and an unknown key is expected back
            // unchanged.
            Assert.Equal("Watch 3 videos to get this ball", AchievementManager.instance.GetAchievementForSkin("ball2").GetDescription());
            Assert.Equal("NO_SUCH_KEY", I18NManager.Instance.GetValue("NO_SUCH_KEY"));
        }
    }
}
