using System;
using DG.Tweening;
using UnityEngine;

namespace Telretor.Entities
{
    // Every tween made here targets its node, so Node.StopTweens kills it.

    public static class Tweener_Move
    {
        public static Tween Move(Node node, float duration, float x, float y)
        {
            Transform transform = node.transform;
            return DOTween.To(() => transform.localPosition, v => transform.localPosition = v,
                new Vector3(x, y, transform.localPosition.z), duration).SetTarget(node);
        }
    }

    public static class Tweener_Scale
    {
        public static Tween Scale(Node node, float duration, float scale)
        {
            return node.transform.DOScale(Vector3.one * scale, duration).SetTarget(node);
        }
    }

    public static class Tweener_Color
    {
        /// <summary>
        /// Fades the node's CanvasGroup, which is added on first use.
        /// </summary>
        public static Tween Fade(Node node, float duration, float alpha)
        {
            CanvasGroup group = Node_Color.Group(node);
            return DOTween.To(() => group.alpha, v => group.alpha = v, alpha, duration).SetTarget(node);
        }
    }

    public static class Tweener_Delay
    {
        public static Tween Delay(Node node, float duration)
        {
            return DOTween.To(() => 0f, v => { }, 1, duration).SetTarget(node);
        }
    }

    public static class Tweener_Misc
    {
        /// <summary>
        /// Runs the action when reached in a sequence.
        /// </summary>
        public static Tween Finish(Node node, Action action)
        {
            return DOTween.Sequence().AppendCallback(() => action()).SetTarget(node);
        }
    }
}
