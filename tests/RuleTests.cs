/*
 * Pins the edge cases behind the jobs: a perfect shot's text and bonus, going back to the previous
 * screen, the exact half of the timer, the pulse after a revive, the challenge banner's timeout, a
 * one-time unlock and a skin with no sprite. Load and Active come from JobTests through the static
 * using, and the shared scene collection keeps the two classes from running at once.
 */
using Example;
using Telretor.Entities;
using UnityEngine;
using Xunit;
using static Telretor.Tests.JobTests;

namespace Telretor.Tests
{
    /// <summary>
    /// The rules the jobs rest on.
    /// </summary>
    [Collection("scene")]
    public class RuleTests
    {
        [Fact]
        public void PerfectPicksItsStringAndBonus()
        {
            Scene scene = Load();
            var texts = scene.game.texts;
            scene.menu.OnPlay();
            // A double at x 0 puts the text at x -333, reads DOUBLE SWISH! and gives +4. A triple
            // flagged true at x 1 goes to 333, reads ON FIRE! and gives +8.
            scene.ui.ShowPerfect(new Vector3(0, 0, 0), 2, false);
            Assert.Equal(-333, Node_Position.GetPositionX(scene.game.goodContainer));
            Assert.Equal(("DOUBLE SWISH!", "+4"), (texts.good.text, texts.goodScore.text));
            scene.ui.ShowPerfect(Vector3.one, 3, true);
            Assert.Equal(333, Node_Position.GetPositionX(scene.game.goodContainer));
            Assert.Equal(("ON FIRE!", "+8"), (texts.good.text, texts.goodScore.text));
            // A plain triple picks one of three strings at random, so twenty tries check that no
            // other string shows up.
            for (int i = 0; i < 20; i++)
            {
                scene.ui.ShowPerfect(Vector3.one, 3, false);
                Assert.Contains(texts.good.text, new[] { "GREAT!", "AWESOME!", "AMAZING!" });
            }
            // With infiniteSwish set, the same triple gives only +3.
            scene.gm.infiniteSwish = true;
            scene.ui.ShowPerfect(Vector3.one, 3, false);
            Assert.Equal("+3", texts.goodScore.text);
        }

        [Fact]
        public void ChangeStateReturnsToThePreviousState()
        {
            Scene scene = Load();
            scene.ui.ChangeState(UIManager.State.SETTING);
            // With no argument, ChangeState goes back to the previous screen and keeps SETTING as
            // previousState.
            scene.ui.ChangeState();
            Assert.Equal(UIManager.State.MENU, scene.ui.state);
            Assert.Equal(UIManager.State.SETTING, scene.ui.previousState);
            // After the 0.85 second intro, asking again for the screen already shown must not hide
            // the play button.
            scene.Wait(0.85f);
            scene.ui.ChangeState(UIManager.State.MENU);
            Assert.True(Active(scene.menu.references.btnPlay));
        }

        [Fact]
        public void TimerAtExactlyHalfKeepsTheFirstBar()
        {
            Scene scene = Load();
            scene.menu.OnPlay();
            // Exactly half is not below half, so the first bar stays.
            scene.ui.SetTimer(5, 10);
            Assert.True(Active(scene.game.imgBar1) && !Active(scene.game.imgBar2));
        }

        [Fact]
        public void PulseComesBackAfterStopBumpTween()
        {
            Scene scene = Load();
            scene.menu.OnPlay();
            scene.ui.SetTimer(4, 10);
            // The revive prompt stops the pulse with the scale at 1. Once revived, a new
            // below-half value brings the scale straight to 1.3 with no time passing.
            scene.ui.ShowRewardedVideoPrompt();
            Assert.Equal(1, scene.game.timerBarContainer.transform.localScale.x);
            scene.revive.OnBuy();
            scene.ui.SetTimer(3, 10);
            Assert.Equal(1.3f, scene.game.timerBarContainer.transform.localScale.x, 3);
        }

        [Fact]
        public void ChallengeBannerClosesAfterFiveSeconds()
        {
            Scene scene = Load();
            scene.menu.OnChallenge();
            scene.challenge.OnChallenge(0);
            scene.ui.ChallengeEnd(true);
            // The banner is still up at 5.1 seconds and closed by 5.3 seconds, back on the
            // challenge list with the win counted once.
            scene.Wait(5.1f);
            Assert.True(Active(scene.game.nodeChallengeEnd));
            scene.Wait(0.2f);
            Assert.Equal(UIManager.State.CHALLENGE, scene.ui.state);
            Assert.True(Active(scene.challenge) && !Active(scene.game));
            Assert.Equal(1, ChallengeManager.instance.GetCompleteChallengeCount());
        }

        [Fact]
        public void AchievementUnlocksOnce()
        {
            Scene scene = Load();
            scene.menu.OnPlay();
            AchievementManager.instance.AddData(AchievementKeys.VideoAd, 1);
            // The first video unlocks ball1, and its notice is gone after 4.6 seconds. The second
            // video shows no notice, and the third brings ball2.
            scene.Wait(4.6f);
            Assert.False(Active(scene.game.newBallNotice));
            AchievementManager.instance.AddData(AchievementKeys.VideoAd, 1);
            Assert.False(Active(scene.game.newBallNotice));
            AchievementManager.instance.AddData(AchievementKeys.VideoAd, 1);
            Assert.Equal("ball2", scene.game.imgNewBall.sprite.name);
        }

        [Fact]
        public void SkinWithNoSpriteGivesWayToTheNext()
        {
            Scene scene = Load();
            // An unknown skin is unlocked before ball2. After quitting the game, the menu pop-up
            // is expected to show ball2, so the skin with no sprite is passed over.
            scene.ui.UnlockSkin("unknown");
            scene.ui.UnlockSkin("ball2");
            scene.menu.OnPlay();
            scene.ui.GameQuit();
            Assert.Equal("ball2", scene.menu.references.imgNewBall.sprite.name);
        }
    }
}
