/*
 * Runs the settings screen. A header node slides in on show and back out before returning home.
 * The sound and vibration toggles flip their state and then redraw through UpdateButtonsStates.
 * Vibration is stored on GameManager and saved with PlayerPrefsX under "Vibrations", while sound
 * state lives in Sound. The other handlers pass on to AdsManager or PurchaseManager, or start a
 * game.
 */
using System;
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;
using UnityEngine.UI;
using Button = Telretor.Entities.Button;

namespace Telretor.Application.Screens
{
    public class SettingUI : Screen
    {
        [Serializable]
        public class EditorReferences
        {
            [Header("UI动画")] 
            public Node imgHomeBg;
            
            [Header("开关")]
            public Button btnSoundOn;
            public Text txtSoundOn;
            public Text txtSoundOff;

            public Button btnVibrationOn;
            public Text txtVibrationOn;
            public Text txtVibrationOff;
            public Sprite spOn;
            public Sprite spOff;
            public Color offColor;
        }
        
        public EditorReferences references = new EditorReferences();

        public override void OnShow()
        {
            base.OnShow();
            references.imgHomeBg.Create();
            Node_Position.SetPosition(references.imgHomeBg, 36, 180);
            // Same entry slide as the menu's settings node: wait 0.2s, drop to y -100 in 0.3s,
            // then settle at -35 in 0.2s.
            references.imgHomeBg.Sequence(
                Tweener_Delay.Delay(references.imgHomeBg, 0.2f),
                Tweener_Move.Move(references.imgHomeBg, 0.3f, 36, -100), 
                Tweener_Move.Move(references.imgHomeBg, 0.2f, 36, -35));
        }

        public override void OnHide()
        {
            base.OnHide();
        }
        
        public override bool CustomShow()
        {
            UpdateButtonsStates();
            return false;
        }

        public override bool CustomHide()
        {
            // Destroys the header node created in OnShow.
            references.imgHomeBg.Destroy();
            return false;
        }

        public virtual void OnRate()
        {
            AdsManager.Instance.Rate();
        }

        public virtual void OnTop()
        {
            AdsManager.Instance.ShowLeaderboard();
        }

        public virtual void OnMore()
        {
            AdsManager.Instance.ShowMoreGame();
        }

        public virtual void OnPlay()
        {
            Hide();
            UIManager.instance.ChangeState(UIManager.State.GAME, 0);
            // The game starts after the state change, as in Menu.OnPlay.
            GameManager.instance.StartDefaultGame();
        }

        public virtual void OnSound()
        {
            // Toggling and then redrawing keeps the labels and the sprite in step with
            // Sound.state.
            Sound.ChangeState();
            UpdateButtonsStates();
        }

        public virtual void OnMusic()
        {
            Music.ChangeState();
            UpdateButtonsStates();
        }

        public virtual void OnVibration()
        {
            // Flipped on GameManager and saved right away through PlayerPrefsX, so the setting
            // persists between sessions.
            GameManager.instance.enableVibrations = !GameManager.instance.enableVibrations;
            PlayerPrefsX.SetBool("Vibrations", GameManager.instance.enableVibrations);
            UpdateButtonsStates();
        }

        public virtual void OnFacebook()
        {
            AdsManager.Instance.OpenFacebook();
        }

        public virtual void OnAd()
        {
            PurchaseManager.GetInstance().OnBuyCoins(0);
        }

        public void OnSetPointDown()
        {
            Tweener_Move.Move(references.imgHomeBg, 0.2f , 36, -100).SetEase(Ease.InSine);
        }

        public virtual void OnHome()
        {
            // Slides the header up to 180 in 0.3s. The change to the MENU state waits the same
            // 0.3s.
            Tweener_Move.Move(references.imgHomeBg, 0.3f , 36, 180);
            Sequence(
                Tweener_Delay.Delay(this, 0.3f),
                Tweener_Misc.Finish(this, () =>
                {
                    Hide();
                    UIManager.instance.ChangeState(UIManager.State.MENU, 0);
                }));
        }

        public void UpdateButtonsStates()
        {
            // Only the On and Off states are handled. Each shows its own label, hides the other,
            // and sets the sound button sprite to spOn or spOff.
            switch (Sound.state)
            {
                case Sound.State.On:
                {
                    references.txtSoundOn.gameObject.SetActive(true);
                    references.txtSoundOff.gameObject.SetActive(false);
                    Node_Misc.ChangeSprite(references.btnSoundOn, references.spOn);
                }
                    break;
                case Sound.State.Off:
                {
                    references.txtSoundOn.gameObject.SetActive(false);
                    references.txtSoundOff.gameObject.SetActive(true);
                    Node_Misc.ChangeSprite(references.btnSoundOn, references.spOff);
                }
                    break;
            }

            // Vibration follows the same pattern on its own labels and button, driven by the
            // GameManager flag.
            if (GameManager.instance.enableVibrations)
            {
                references.txtVibrationOn.gameObject.SetActive(true);
                references.txtVibrationOff.gameObject.SetActive(false);
                Node_Misc.ChangeSprite(references.btnVibrationOn, references.spOn);
            }
            else
            {
                references.txtVibrationOn.gameObject.SetActive(false);
                references.txtVibrationOff.gameObject.SetActive(true);
                Node_Misc.ChangeSprite(references.btnVibrationOn, references.spOff);
            }
        }
    }
}
