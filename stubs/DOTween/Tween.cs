// Stand-in for DOTween (DG.Tweening): tweens, their settings and the runner that plays them.
// The runner is driven by the host's per-frame Host.TweenUpdate event.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        private readonly UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal GameObject link;
        internal TweenCallback onComplete;
        internal bool active = true;
        private bool started;
        private float elapsed;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        // Captures the start value; a bare tween (a delayed call) has none.
        internal virtual void Begin()
        {
        }

        // Shows the value at eased progress k; a bare tween shows nothing.
        internal virtual void Evaluate(float k)
        {
        }

        internal void Advance(float dt)
        {
            if (!active)
            {
                return;
            }
            // Unity's null check: a destroyed target or link object kills the tween silently.
            if (((object)target != null && target == null) || ((object)link != null && link == null))
            {
                active = false;
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            float time = elapsed - delay;
            if (duration <= 0f || (loops > 0 && time >= duration * loops))
            {
                Complete();
                return;
            }
            int loop = (int)(time / duration);
            Show(loop, time / duration - loop);
        }

        private void Show(int loop, float progress)
        {
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            float k = EaseCurves.Evaluate(ease, backwards ? 1f - progress : progress);
            Evaluate(k);
        }

        // Sets the final value of the last loop, then calls OnComplete.
        internal void Complete()
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            Show(loops > 0 ? loops - 1 : 0, 1f);
            active = false;
            if (onComplete == null)
            {
                return;
            }
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                // As DOTween's safe mode: an error in a callback is logged and the runner goes on.
                Debug.LogWarning("An error inside a tween callback was taken care of: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> getter;
        private readonly Func<Vector3, Vector3> endFromStart;
        private readonly Action<Vector3, Vector3, float> apply;
        private readonly bool vectorValued;
        private Vector3 start;
        private Vector3 end;
        private Vector3 fromValue;
        private bool hasFrom;

        // getter reads the current value, endFromStart gives the end value for a start value,
        // apply(start, end, k) sets the target at eased progress k. A float tween keeps its value in x.
        internal Tweener(UnityEngine.Object target, float duration, Func<Vector3> getter,
            Func<Vector3, Vector3> endFromStart, Action<Vector3, Vector3, float> apply, bool vectorValued = true)
            : base(target, duration)
        {
            this.getter = getter;
            this.endFromStart = endFromStart;
            this.apply = apply;
            this.vectorValued = vectorValued;
        }

        // Starts from fromValue instead of the current value, and sets the target to it at once.
        public Tweener From(Vector3 fromValue)
        {
            if (!vectorValued)
            {
                throw new InvalidOperationException("From(Vector3) needs a Vector3 tween.");
            }
            if (active)
            {
                this.fromValue = fromValue;
                hasFrom = true;
                apply(fromValue, fromValue, 0f);
            }
            return this;
        }

        internal override void Begin()
        {
            start = hasFrom ? fromValue : getter();
            end = endFromStart(start);
        }

        internal override void Evaluate(float k)
        {
            apply(start, end, k);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // loops -1 plays forever; 0 is taken as 1.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        // The tween is killed when gameObject is destroyed.
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween
        {
            t.link = gameObject;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    internal static class TweenRunner
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenRunner()
        {
            Host.TweenUpdate += Update;
            Host.WorldReset += Reset;
        }

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        // Tweens created during this pass join from the next frame.
        private static void Update(float dt)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tween.Advance(dt);
            }
            tweens.RemoveAll(tween => !tween.active);
        }

        private static void Reset()
        {
            foreach (Tween tween in tweens)
            {
                tween.active = false;
            }
            tweens.Clear();
        }
    }
}
