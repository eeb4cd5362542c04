// Small working replacement of DOTween's entry points and the shortcut extensions the game calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(duration, () => start = getter(), t => setter(start + (endValue - start) * t));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return new Tweener(duration, () => start = getter(), t => setter(start + (endValue - start) * t));
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static void Kill(object target)
        {
            foreach (Tween tween in active.Where(t => Equals(t.target, target)))
                tween.Kill();
        }

        public static void KillAll()
        {
            active.ForEach(t => t.Kill());
        }

        /// <summary>
        /// The host calls this every frame; deltaTime has Time.timeScale applied. Tweens made during
        /// the update start on the next one.
        /// </summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in active.ToArray())
            {
                if (!tween.isKilled && !tween.isComplete)
                    tween.Advance(deltaTime);
            }
            active.RemoveAll(t => t.isKilled || t.isComplete);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform transform, Vector3 endValue, float duration)
        {
            return DOTween.To(() => transform.localScale, v => transform.localScale = v, endValue, duration).SetTarget(transform);
        }

        /// <summary>
        /// Shakes by random offsets that shrink to nothing, ending where it started.
        /// </summary>
        public static Tween DOShakePosition(this Camera camera, float duration, float strength)
        {
            Transform transform = camera.transform;
            Vector3 origin = default;
            return DOTween.To(() =>
            {
                origin = transform.localPosition;
                return 0f;
            }, t =>
            {
                float reach = strength * (1 - t);
                transform.localPosition = origin + new Vector3(Random.Range(-reach, reach), Random.Range(-reach, reach), 0);
            }, 1, duration).SetTarget(camera);
        }

        public static Tween DOFillAmount(this Image image, float endValue, float duration)
        {
            return DOTween.To(() => image.fillAmount, v => image.fillAmount = v, endValue, duration).SetTarget(image);
        }

        /// <summary>
        /// Kills the tweens where they stand; the callers here never ask to complete them.
        /// </summary>
        public static void DOKill(this Component target, bool complete)
        {
            DOTween.Kill(target);
        }
    }
}
