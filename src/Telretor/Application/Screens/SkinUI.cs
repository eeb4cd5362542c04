using Telretor.Entities;
using UnityEngine;
using UnityEngine.UI;

namespace Telretor.Application.Screens
{
    /// <summary>
    /// Ball picker: each unlocked ball shows its sprite, each locked one the lock.
    /// </summary>
    public class SkinUI : Screen
    {
        public Image[] imgBalls;
        public Sprite spLock;

        public override bool CustomShow()
        {
            InitSkinUI();
            return false;
        }

        public void InitSkinUI()
        {
            BallParameters[] balls = InventoryManager.instance.references.ballParameters;
            for (int i = 0; i < balls.Length; i++)
                imgBalls[i].sprite = InventoryManager.instance.IsUnlocked(i) ? balls[i].homeSprite : spLock;
        }

        public virtual void OnSelect(int index)
        {
            InventoryManager.instance.SelectBall(index);
        }

        public virtual void OnHome()
        {
            Hide();
            UIManager.instance.ChangeState(UIManager.State.MENU, 0);
        }
    }
}
