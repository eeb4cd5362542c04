using System;

namespace Telretor.Entities
{
    /// <summary>
    /// A whole screen. CustomShow and CustomHide run first; returning true takes over the rest of
    /// the show or hide.
    /// </summary>
    public class Screen : Node
    {
        public void Show(Action callback)
        {
            gameObject.SetActive(true);
            if (!CustomShow())
            {
                OnShow();
                callback?.Invoke();
            }
        }

        public void Hide(Action callback = null)
        {
            if (!CustomHide())
            {
                OnHide();
                gameObject.SetActive(false);
                callback?.Invoke();
            }
        }

        public virtual void OnShow()
        {
        }

        public virtual void OnHide()
        {
        }

        public virtual bool CustomShow()
        {
            return false;
        }

        public virtual bool CustomHide()
        {
            return false;
        }
    }
}
