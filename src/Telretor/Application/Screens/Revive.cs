/*
 * Shows the revive offer after a fail. It plays the fail sound, fades the screen to half alpha,
 * and drains a ring over 5s, moving to game over when the ring empties. OnBuy stops the countdown,
 * hides the screen and plays a rewarded video. A successful video goes to UIManager's accept path;
 * any other result goes to OnClose.
 */
using System;
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;
using UnityEngine.UI;
using Button = Telretor.Entities.Button;

// ReSharper disable once CheckNamespace
namespace Telretor.Application.Screens
{
    /// <inheritdoc />
    /// <summary>
    /// 复活界面
    /// </summary>
    public class Revive : Screen
    {
        [Serializable]
        public struct Buttons
        {
            public Button action;
            public Button action2;
            public Button close;
        }

        [Header("Continue references")]
        public Buttons buttons;

        public Image imgCircle;
        public Image imgBall;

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
            SoundManager.Instance.PlayAudio(SoundManager.Instance.fail);
            Node_Color.SetFade(this, 0);
            Sequence(
            Tweener_Color.Fade(this, 0.2f, 0.5f)
            );
            
            
            imgBall.sprite = InventoryManager.instance.CurrentBallParameters().homeSprite;
            imgCircle.fillAmount = 100;
            // When the 5s drain completes, OnClose runs as if the player had declined.
            imgCircle.DOFillAmount(0, 5.0f).OnComplete(() => { OnClose(); });

            return false;
        }

        public override bool CustomHide()
        {
            return false;
        }

        public virtual void OnAction()
        {
        }

        public virtual void OnBuy()
        {
            // The ring tween is killed here and again inside the hide callback, so the countdown
            // cannot call OnClose while the video is running.
            imgCircle.DOKill(false);
            Hide(()=>
            {
                imgCircle.DOKill(false);
                AdsManager.Instance.ShowRewardedVideo((state)=>
                {
                    // A false result from the video ends the run the same way as a timeout.
                    if (state)
                    {
                        UIManager.instance.OnAcceptRewardedVideo();
                    }
                    else
                    {
                        OnClose();
                    }                    
                }
                );
            });
        }

        public virtual void OnClose()
        {
            imgCircle.DOKill(false);
            // Fades to full alpha over 0.2s, then hides the screen and calls GameOver.
            Sequence(
                Tweener_Color.Fade(this, 0.2f, 1),
                Tweener_Misc.Finish(this, () =>
                {
                    Hide();
                    GameManager.instance.GameOver();
                    
                }));
        }
    }
}
