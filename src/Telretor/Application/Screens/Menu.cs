/*
 * Runs the main menu screen. On show it slides the settings node in and fills the best score and
 * the skin and challenge progress bars from the managers. It keeps the play, challenge and skin
 * buttons hidden for 0.8s, then shows them with a sound. Each button handler hides the menu and
 * asks UIManager for the next state, and play also starts a default game. A new-skin popup slides
 * in from y 1920 and back out when closed.
 */
using System;
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;
using UnityEngine.UI;
using Button = Telretor.Entities.Button;

namespace Telretor.Application.Screens
{
    public class Menu : Screen
    {
        [Serializable]
        public class EditorReferences
        {
            [Header("标题动画")] 
            public GameObject norTitle;
            public GameObject chrTitle;
            [Header("小球动画")]
            public Image imgBall;
            public Image imgCircle;
            public Image imgTap1;
            public Image imgTap2;
            [Header("解锁进度")]
            public Image imgChallengeFg;
            public Image imgSkinFg;
            [Header("得分")] 
            public Text txtTopScore;
            public Text txtTopScoreShape;

            [Header("解锁新球弹出")] 
            public Node popNewBall;
            public Text txtPopTitle;
            public Text txtPopTitleShape;
            public Image imgNewBall;
            
            public Node imgSet;
            public Button btnChallenge;
            public Button btnSkin;
            public Button btnPlay;
            public GameObject taptap;
            public Node imgBg;
        }

        public EditorReferences references = new EditorReferences();

        public override void OnShow()
        {
            base.OnShow();
            references.imgSet.Create();
            Node_Position.SetPosition(references.imgSet, 36, 180);
            // The settings node waits 0.2s, drops from y 180 to -100 in 0.3s, then settles at -35
            // in 0.2s. CustomHide destroys it again.
            references.imgSet.Sequence(
                Tweener_Delay.Delay(references.imgSet, 0.2f),
                Tweener_Move.Move(references.imgSet, 0.3f, 36, -100), 
                Tweener_Move.Move(references.imgSet, 0.2f, 36, -35));
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        public override bool CustomShow()
        {
            Node_Color.SetFade(references.imgBg, 255);
            Tweener_Color.Fade(references.imgBg, 0.3f, 0.0f);
            
            references.txtTopScore.text = UIManager.instance.GetBestScore().ToString();
            references.txtTopScoreShape.text = UIManager.instance.GetBestScore().ToString();
            references.imgBall.sprite = InventoryManager.instance.CurrentBallParameters().homeSprite;
            int currCount = InventoryManager.instance.UnlockedSkinCount();
            int totalCount = InventoryManager.instance.references.ballParameters.Length;

            // Progress is unlocked count over total as a float: 3 of 12 skins gives 0.25.
            references.imgSkinFg.fillAmount = (currCount * 1.0f) / totalCount;

            int currChanCount = ChallengeManager.instance.GetCompleteChallengeCount();
            int totalChanCount = ChallengeManager.instance.GetChallengeCount();

            // Same ratio for challenges, completed over total.
            references.imgChallengeFg.fillAmount = (currChanCount * 1.0f) / totalChanCount;
            
            UIManager.instance.ShowAllMissingSkins();
            // The buttons and the tap hint stay hidden until the 0.8s delay below ends, then
            // appear together with a sound.
            references.btnPlay.gameObject.SetActive(false);
            references.btnChallenge.gameObject.SetActive(false);
            references.btnSkin.gameObject.SetActive(false);
            references.taptap.SetActive(false);
            Sequence(
                Tweener_Delay.Delay(this, 0.8f),
                Tweener_Misc.Finish(this, () =>
                {
                    references.btnPlay.gameObject.SetActive(true);
                    references.btnChallenge.gameObject.SetActive(true);
                    references.btnSkin.gameObject.SetActive(true);
                    references.taptap.SetActive(true);
                    SoundManager.Instance.PlayAudio(SoundManager.Instance.ballVsShield);
                }));
            // The banner is hidden here; the Game screen shows it again in its CustomShow.
            AdsManager.Instance.HideBanner();
            return false;
        }

        public override bool CustomHide()
        {
            references.imgSet.Destroy();
            return false;
        }

        public void SetBestScore(int s)
        {
        }

        public virtual void OnChallenge()
        {
            Hide();
            UIManager.instance.ChangeState(UIManager.State.CHALLENGE, 0);
        }

        public virtual void OnSkin()
        {
            Hide();
            UIManager.instance.ChangeState(UIManager.State.SKIN, 0);
        }

        public virtual void OnPlay()
        {
            Hide();
            UIManager.instance.ChangeState(UIManager.State.GAME, 0);
            // The game is started after the change to the GAME state.
            GameManager.instance.StartDefaultGame();
        }

        public void OnSetPointDown()
        {
            // Press feedback: moves the settings node to y -100 in 0.2s with an ease-in.
            Tweener_Move.Move(references.imgSet, 0.2f, 36, -100).SetEase(Ease.InSine);
        }

        public virtual void OnSet()
        {
            // Slides the settings node back up to 180 in 0.3s. The change to the SETTING state
            // waits the same 0.3s, so the slide ends first.
            Tweener_Move.Move(references.imgSet, 0.3f, 36, 180);
            Sequence(
                Tweener_Delay.Delay(this, 0.3f),
                Tweener_Misc.Finish(this, () =>
                {
                    Hide();
                    UIManager.instance.ChangeState(UIManager.State.SETTING, 0);
                }));
        }

        public virtual void SkinPopUp(string ballId)
        {
            references.popNewBall.Create();
            references.imgNewBall.sprite = InventoryManager.instance.GetSpriteFromSkinId(ballId);
            Achievement achievement = AchievementManager.instance.GetAchievementForSkin(ballId);
            // The title is set only when the skin has an achievement; otherwise the labels keep
            // their previous text.
            if (achievement != null)
            {
                references.txtPopTitle.text = achievement.GetDescription();
                references.txtPopTitleShape.text = achievement.GetDescription();
            }

            // The popup is put at y 1920 and moved to 0 over 0.5s with an overshoot ease.
            Node_Position.SetPositionY(references.popNewBall, 1920);
            Tweener_Move.Move(references.popNewBall, 0.5f, 0, 0).SetEase(Ease.OutBack);
        }
        
        public virtual void OnPopUpClose()
        {
            // Slides the popup back to 1920. The node created in SkinPopUp stays in place.
            Tweener_Move.Move(references.popNewBall, 0.5f, 0, 1920).SetEase(Ease.OutBack);
        }
    }
}
