// Small working replacement of DOTween, written from its callers here: tweens move values on each
// DOTween.ManualUpdate tick, with eases, loops, sequences, callbacks and kill by target.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        OutQuad,
        InSine,
        InBack,
        OutBack
    }

    public abstract class Tween
    {
        internal object target;
        internal bool isKilled, isComplete;
        protected Ease ease;
        private bool started;
        private float position;
        private int loops = 1, completedLoops;
        private TweenCallback onComplete;

        protected Tween()
        {
            DOTween.active.Add(this);
        }

        internal abstract float Duration { get; }

        /// <summary>
        /// Unlike DOTween, whose Kill takes an optional flag to complete the tween first, this only
        /// marks the tween killed. It stops where it stands, and a free tween drops out of the
        /// active list on the next ManualUpdate.
        /// </summary>
        public void Kill()
        {
            isKilled = true;
        }

        public Tween OnComplete(TweenCallback callback)
        {
            onComplete = callback;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>
        /// -1 loops forever, each loop restarting from the start value.
        /// </summary>
        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Tween SetTarget(object target)
        {
            this.target = target;
            return this;
        }

        /// <summary>
        /// Moves the tween dt seconds on; the first call reads its start.
        /// </summary>
        internal void Advance(float dt)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            position += dt;
            while (position >= Duration)
            {
                if (loops != -1 && ++completedLoops >= loops)
                {
                    Render(Duration);
                    if (isKilled)
                        return;
                    isComplete = true;
                    onComplete?.Invoke();
                    return;
                }
                position -= Duration;
            }
            Render(position);
        }

        internal float Elapsed => position;

        protected virtual void Begin()
        {
        }

        protected abstract void Render(float time);
    }

    public class Tweener : Tween
    {
        private readonly float duration;
        private readonly Action begin;
        private readonly Action<float> render;

        internal Tweener(float duration, Action begin, Action<float> render)
        {
            this.duration = duration;
            this.begin = begin;
            this.render = render;
        }

        internal override float Duration => duration;

        protected override void Begin()
        {
            begin();
        }

        protected override void Render(float time)
        {
            render(duration > 0 ? Eased(time / duration) : 1);
        }

        private float Eased(float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InBack:
                    return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack:
                    return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> steps = new List<KeyValuePair<float, Tween>>();
        private float duration, lastStart;

        internal override float Duration => duration;

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        /// <summary>
        /// Starts with the step appended last.
        /// </summary>
        public Sequence Join(Tween tween)
        {
            return Insert(lastStart, tween);
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return Append(DOTween.To(() => 0f, v => { }, 0, 0).OnComplete(callback));
        }

        private Sequence Insert(float start, Tween tween)
        {
            DOTween.active.Remove(tween);
            steps.Add(new KeyValuePair<float, Tween>(start, tween));
            lastStart = start;
            duration = Math.Max(duration, start + tween.Duration);
            return this;
        }

        /// <summary>
        /// A Sequence's own ease is never read here, so SetEase on a Sequence does nothing, unlike
        /// DOTween, where it eases the whole timeline; each step keeps its own ease.
        /// </summary>
        protected override void Render(float time)
        {
            foreach (KeyValuePair<float, Tween> step in steps)
            {
                if (isKilled)
                    return;
                Tween tween = step.Value;
                if (time >= step.Key && !tween.isComplete && !tween.isKilled)
                    tween.Advance(time - step.Key - tween.Elapsed);
            }
        }
    }
}
