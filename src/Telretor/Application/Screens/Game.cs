/*
 * Drives the in-game HUD: the score, the timer bar, the floating score and "perfect" pop-ups, the
 * new-ball notice, the pause overlay and the challenge result banner. Outside callers push values
 * in through SetScore, SetTimer, SetChainPerfect and the Show methods. Each pop-up places its
 * container, writes the same string to a text label and its shade label, and runs a tween sequence
 * that hides or destroys the container when it ends. Two fields are shared state: bumpTween tracks
 * the looping low-time pulse that SetTimer, StopBumpTween and ChallengeEnd all clear, and
 * isChallengeSuc carries the result from ChallengeEnd to OnClickChallengeEnd. The pause and leave
 * paths change Time.timeScale and call GameManager to exit the mode.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;
using UnityEngine.UI;
using Button = Telretor.Entities.Button;

// ReSharper disable once CheckNamespace
namespace Telretor.Application.Screens
{
    public class Game : Screen
    {
        [Header("Game references")]
        public Image imgBar1;
        public Image imgBar2;
        [Space] 
        public Buttons buttons;
        public Texts texts;
        public Node scoreContainer;
        public Node timeOutContainer;
        public Node timerBarContainer;
        public Node addScoreContainer;
        public Node goodContainer;
        public Node pauseUi;

        [Header("new ball notify")]
        public Node newBallNotice;
        public Image imgNewBall;
        public Text txtNewBall;

        [Header("challenge end")]
        public Button nodeChallengeEnd;

        [Header("MeteorJarGameHelp")]
        public GameObject meteorJarGameHelp;
        
        [Serializable]
        public struct Buttons
        {
            public Button btnPause;
        }

        [Serializable]
        public struct Texts
        {
            public Text txtScore;
            public Text txtScoreShade;
            public Text chainPerfectText;
            public Text chainPerfectTextShade;
            public Text txtAddScore;
            public Text txtAddScoreShade;
            public Text goodScore;
            public Text goodScoreShade;
            public Text good;
            public Text goodShade;
            public Text timeOut;
            public Text chellengeEnd;
        }

        private List<Transform> perfectStrings = new List<Transform>();
        /// <summary>
        /// Looping scale pulse on the timer bar while less than half the time is left. Null means
        /// no pulse is running, which is how SetTimer avoids starting a second one.
        /// </summary>
        private Tween bumpTween = null;
        /// <summary>
        /// Result of the last challenge. ChallengeEnd writes it, OnClickChallengeEnd reads it, and
        /// it is cleared each time the screen is shown.
        /// </summary>
        private bool isChallengeSuc = false;

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        public override bool CustomShow()
        {
            // Resets the HUD to its start state: only the score is visible, and the pop-ups, the
            // time-out and the challenge banner are hidden.
            isChallengeSuc = false;
            timeOutContainer.gameObject.SetActive(false);
            addScoreContainer.gameObject.SetActive(false);
            goodContainer.gameObject.SetActive(false);
            scoreContainer.gameObject.SetActive(true);
            nodeChallengeEnd.gameObject.SetActive(false);
            HideMeteorJarHelp();
            AdsManager.Instance.ShowBanner();
            return false;
        }

        public override bool CustomHide()
        {
            return false;
        }

        public virtual void OnMenu()
        {
            // Time scale goes back to 1 first, because PauseGame sets it to 0 and the pause
            // overlay is torn down on this path.
            Time.timeScale = 1f;
            GameManager.instance.GameExit();
            GameManager.instance.OnExitGameMode();
            pauseUi.Destroy();

            // The change to the MENU state runs in the Hide callback, so it happens only after the
            // screen has finished hiding.
            Hide(() => { UIManager.instance.ChangeState(UIManager.State.MENU, 0); });
        }

        public virtual void OnGame()
        {
        }

        public void SetChainPerfect(int chain)
        {
            // A chain of 0 hides both labels. Any other value shows the localized PERFECT text
            // with the count, so chain 3 gives "PERFECT x3".
            if (chain == 0)
            {
                texts.chainPerfectText.gameObject.SetActive(false);
                texts.chainPerfectTextShade.gameObject.SetActive(false);
            }
            else
            {
                texts.chainPerfectText.gameObject.SetActive(true);
                texts.chainPerfectTextShade.gameObject.SetActive(true);
                texts.chainPerfectText.text = I18NManager.Instance.GetValue("PERFECT") + " x" + chain;
                texts.chainPerfectTextShade.text = I18NManager.Instance.GetValue("PERFECT") + " x" + chain;
            }
        }
        
        public void ShowScorePlus(Vector3 position, int value)
        {
            Node_Position.SetPosition(addScoreContainer, new Vector2(19.0f, 560.0f));
            addScoreContainer.gameObject.SetActive(true);
            texts.txtAddScore.text = string.Format("+{0}", value.ToString());
            texts.txtAddScoreShade.text = string.Format("+{0}", value.ToString());
            // Starts at (19, 560), rises to y 700 over 0.5s, then hides itself.
            addScoreContainer.Sequence(
                Tweener_Move.Move(addScoreContainer, 0.5f, 19.0f, 700.0f),
                Tweener_Misc.Finish(addScoreContainer, () => { addScoreContainer.gameObject.SetActive(false); }));
        }

        public void ShowPerfect(Vector3 position, int multiplier, bool burning)
        {
            // Places the pop-up on the side of the hit: a positive x goes to 333, and zero or
            // negative goes to -333.
            if (position.x > 0)
            {
                Node_Position.SetPositionX(goodContainer, 333);
            }
            else
            {
                Node_Position.SetPositionX(goodContainer, -333);
            }
            // Height follows the hit: position.y 4 gives 4 * 25 + 200 = 300.
            Node_Position.SetPositionY(goodContainer, position.y * 25.0f + 200.0f);
            goodContainer.gameObject.SetActive(true);
            string[] strings = InventoryManager.instance.CurrentBallParameters().PerfectStrings;
            string str = string.Empty;
            // Chooses the string by multiplier. A multiplier of 1 uses strings[0] and 2 uses
            // strings[1]. At 3 or more, burning uses strings[2], and otherwise a random index from
            // 3 up to the last entry is used, since the int overload of Random.Range excludes its
            // upper bound.
            if (multiplier < 3)
            {
                str = I18NManager.Instance.GetValue(strings[multiplier - 1]);
            }
            else if (burning)
            {
                str = I18NManager.Instance.GetValue(strings[2]);
            }
            else
            {
                int randomString = UnityEngine.Random.Range(3, strings.Length);
                str = I18NManager.Instance.GetValue(strings[randomString]);
            }

            texts.good.text = str;
            texts.goodShade.text = str;
            // In infinite swish mode the bonus shown is the multiplier itself. Otherwise it is 2
            // to the power of the multiplier, so a multiplier of 3 shows +8.
            if (GameManager.instance.infiniteSwish)
            {
                texts.goodScore.text = string.Format("+{0}", multiplier);
                texts.goodScoreShade.text = string.Format("+{0}", multiplier);
            }
            else
            {
                int goodMultiplier = (int)Mathf.Pow(2, multiplier);
                texts.goodScore.text = string.Format("+{0}", goodMultiplier);
                texts.goodScoreShade.text = string.Format("+{0}", goodMultiplier);
            }

            // Rises 200 units from where it was placed over 0.5s with an overshoot ease, then
            // hides.
            goodContainer.Sequence(
                Tweener_Move.Move(goodContainer, 0.5f, Node_Position.GetPositionX(goodContainer), 
                    Node_Position.GetPositionY(goodContainer) + 200.0f).SetEase(Ease.OutBack),
                Tweener_Misc.Finish(goodContainer, () => { goodContainer.gameObject.SetActive(false); }));
        }

        public void ShowNewBallNotice(string ballId)
        {
            // The notice starts at y 100 and fully transparent, so it can slide down to -98 while
            // fading in.
            newBallNotice.Create();
            Node_Position.SetPositionY(newBallNotice, 100.0f);
            Sprite sprite = InventoryManager.instance.GetSpriteFromSkinId(ballId);
            imgNewBall.sprite = sprite;
            Node_Color.SetFade(newBallNotice, 0.0f);
            // Timeline: 0.5s slide and fade in, a 3s hold, 0.5s slide back and fade out, then
            // UIManager's notify state is reset and the node destroyed, about 4s in all.
            newBallNotice.Sequence(
                newBallNotice.Spawn(
                    Tweener_Move.Move(newBallNotice, 0.5f, 0.0f, -98),
                    Tweener_Color.Fade(newBallNotice, 0.5f, 1.0f)),
                Tweener_Delay.Delay(newBallNotice, 3.0f),
                newBallNotice.Spawn(
                    Tweener_Move.Move(newBallNotice, 0.5f, 0.0f, 100.0f),
                    Tweener_Color.Fade(newBallNotice, 0.5f, 0.0f)),
                Tweener_Misc.Finish(newBallNotice, () =>
                {
                    UIManager.instance.ResetNotifyState();
                    newBallNotice.Destroy();
                }));
        }

        public void SetScore(int s)
        {
            texts.txtScore.text = s.ToString();
            texts.txtScoreShade.text = s.ToString();
            // Pops the score to 1.3x and shrinks it back to 1 over 0.2s, so every score change
            // gives a visible bump.
            scoreContainer.transform.localScale = new Vector3(1.3f, 1.3f, 1);
            Tweener_Scale.Scale(scoreContainer, 0.2f, 1.0f).SetEase(Ease.InBack);
        }

        public void ShowTimeOut(bool state)
        {
            timeOutContainer.gameObject.SetActive(state);
        }

        public void SetTimer(float currentTime, float maxTime)
        {
            // Fill is the remaining fraction, so 4 of 10 seconds gives 0.4. Both bars get the same
            // fill and only one of them is shown.
            float fill = currentTime / maxTime;
            imgBar1.fillAmount = fill;
            imgBar2.fillAmount = fill;
            // Below half time the second bar is shown and the pulse starts once: the bar is set to
            // 1.3x and scales to 1 over 0.5s, looping without end.
            if (currentTime < maxTime * 0.5f)
            {
                imgBar1.gameObject.SetActive(false);
                imgBar2.gameObject.SetActive(true);
                if (bumpTween == null)
                {
                    Node_Scale.SetScale(timerBarContainer, Vector3.one * 1.3f);
                    bumpTween = timerBarContainer.transform.DOScale(Vector3.one, 0.5f).SetLoops(-1);
                }
            }
            else
            {
                imgBar1.gameObject.SetActive(true);
                imgBar2.gameObject.SetActive(false);
                // Back above half time the pulse is killed and the scale reset, so the next drop
                // below half starts a fresh pulse.
                if (bumpTween != null)
                {
                    bumpTween.Kill();
                    bumpTween = null;
                    Node_Scale.SetScale(timerBarContainer, Vector3.one);
                }
            }
        }

        public void StopBumpTween()
        {
            // Same teardown as the above-half branch of SetTimer, for callers that need the pulse
            // gone without a timer update.
            if (bumpTween != null)
            {
                bumpTween.Kill();
                bumpTween = null;
                Node_Scale.SetScale(timerBarContainer, Vector3.one);
            }
        }

        public void PauseGame()
        {
            pauseUi.Create();
            // A time scale of 0 freezes scaled-time updates until ResumeGame sets it back to 1.
            Time.timeScale = 0;
        }

        public void ResumeGame()
        {
            Time.timeScale = 1;
            pauseUi.Destroy();
        }

        public void RestartGame()
        {
            // Restores time and elements, leaves the current mode and removes the pause overlay
            // before StartDefaultGame begins a new round.
            Time.timeScale = 1f;
            GameManager.instance.ResumeAllElements();
            GameManager.instance.GameExit();
            GameManager.instance.OnExitGameMode();
            pauseUi.Destroy();
            GameManager.instance.StartDefaultGame();
        }

        public void SetTimerBarShow(bool show)
        {
            timerBarContainer.gameObject.SetActive(show);
        }

        public void ChallengeEnd(bool succ)
        {
            // After a 0.2s delay the mode is exited, the result stored and any timer pulse
            // stopped.
            Sequence(
                Tweener_Delay.Delay(this, 0.2f),
                Tweener_Misc.Finish(this, () =>
                {
                    GameManager.instance.GameExit();
                    GameManager.instance.OnExitGameMode();
                    isChallengeSuc = succ;
                    if (bumpTween != null)
                    {
                        bumpTween.Kill();
                        bumpTween = null;
                        Node_Scale.SetScale(timerBarContainer, Vector3.one);
                    }

                    // Swaps the HUD for the result banner, which shows a fixed English success or
                    // fail text.
                    scoreContainer.gameObject.SetActive(false);
                    addScoreContainer.gameObject.SetActive(false);
                    goodContainer.gameObject.SetActive(false);
                    nodeChallengeEnd.gameObject.SetActive(true);

                    if (succ)
                    {
                        texts.chellengeEnd.text = "CHALLENGE SUCCESS";
                    }
                    else
                    {
                        texts.chellengeEnd.text = "CHALLENGE FAIL";
                    }
                    // After 5s the banner closes by itself through the same method a click uses.
                    Sequence(
                        Tweener_Delay.Delay(this, 5.0f),
                        Tweener_Misc.Finish(this, () =>
                        {
                            OnClickChallengeEnd();
                        }));
                }));
        }

        public void OnClickChallengeEnd()
        {
            // StopTweens runs before hiding. The result stored by ChallengeEnd is then passed to
            // UIManager.BackToChallenge.
            StopTweens();
            nodeChallengeEnd.gameObject.SetActive(false);
            Hide();
            UIManager.instance.BackToChallenge(isChallengeSuc);
        }

        public void ShowMeteorJarHelp()
        {
            meteorJarGameHelp.SetActive(true);
        }

        public void HideMeteorJarHelp()
        {
            // Deactivates the help object only if it is currently active.
            if (meteorJarGameHelp.activeSelf)
                meteorJarGameHelp.SetActive(false);
        }
    }
}
