using Telretor.Entities;
using UnityEngine;
using Button = Telretor.Entities.Button;

namespace Telretor.Application.Screens
{
    /// <summary>
    /// Challenge picker: a button per challenge, the completed ones marked done.
    /// </summary>
    public class ChallengeUI : Screen
    {
        public Button[] btnChallenges;
        public Sprite spDone;

        public void InitChallengeUI()
        {
            for (int i = 0; i < btnChallenges.Length; i++)
            {
                if (ChallengeManager.instance.IsComplete(i))
                    Node_Misc.ChangeSprite(btnChallenges[i], spDone);
            }
        }

        public virtual void OnChallenge(int index)
        {
            ChallengeManager.instance.currentChallenge = index;
            Hide();
            UIManager.instance.ChallengeStart();
        }

        /// <summary>
        /// UIManager's OnMenu hides this screen.
        /// </summary>
        public virtual void OnHome()
        {
            UIManager.instance.ChangeState(UIManager.State.MENU, 0);
        }

        /// <summary>
        /// A won challenge is completed before the screen is shown again.
        /// </summary>
        public void BackToChallenge(bool succ)
        {
            if (succ)
                ChallengeManager.instance.CompleteChallenge(ChallengeManager.instance.currentChallenge);
            InitChallengeUI();
            Show(null);
        }
    }
}
