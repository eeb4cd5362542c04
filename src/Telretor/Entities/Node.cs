using System;
using DG.Tweening;
using UnityEngine;

namespace Telretor.Entities
{
    /// <summary>
    /// A UI element that can be created, destroyed and animated; destroyed nodes are only
    /// deactivated, so they can be created again.
    /// </summary>
    public class Node : MonoBehaviour
    {
        public void Create()
        {
            gameObject.SetActive(true);
        }

        public void Destroy()
        {
            StopTweens();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Runs the tweens one after another.
        /// </summary>
        public Sequence Sequence(params Tween[] tweens)
        {
            return Build(tweens, (sequence, tween) => sequence.Append(tween));
        }

        /// <summary>
        /// Runs the tweens all at once.
        /// </summary>
        public Sequence Spawn(params Tween[] tweens)
        {
            return Build(tweens, (sequence, tween) => sequence.Join(tween));
        }

        private Sequence Build(Tween[] tweens, Func<Sequence, Tween, Sequence> add)
        {
            Sequence sequence = DOTween.Sequence();
            foreach (Tween tween in tweens)
                add(sequence, tween);
            sequence.SetTarget(this);
            return sequence;
        }

        public void StopTweens()
        {
            DOTween.Kill(this);
        }
    }
}
