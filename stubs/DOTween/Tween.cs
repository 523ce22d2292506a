// Stand-in for DOTween's Tween, Tweener, Sequence, TweenCallback and Ease (namespace DG.Tweening).
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InOutCubic
    }

    // A timed animation. Top-level tweens are advanced by DOTween's driver each frame; tweens put into a
    // Sequence are advanced by it instead.
    public abstract class Tween
    {
        internal int loops = 1;
        internal int completedLoops;
        internal float elapsed;
        internal bool started;
        internal bool nested;
        internal bool killed;
        internal TweenCallback onComplete;

        internal abstract float Duration { get; }

        // Captures start values; called once, when the tween is first reached.
        internal abstract void Startup();

        // Moves to `time` within one loop (0..Duration), going forward.
        internal abstract void Goto(float time);

        // Goes back to the start of a loop.
        internal abstract void Rewind();

        // Advances a top-level tween; returns true when it is done.
        internal bool Step(float deltaTime)
        {
            if (killed)
            {
                return true;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float duration = Duration;
            elapsed += deltaTime;
            while (elapsed >= duration)
            {
                Goto(duration);
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    killed = true;
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                    return true;
                }
                elapsed -= duration;
                Rewind();
                if (duration <= 0f)
                {
                    return false;
                }
            }
            Goto(elapsed);
            return false;
        }

        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete)
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                Goto(Duration);
                if (onComplete != null)
                {
                    onComplete();
                }
            }
            killed = true;
        }
    }

    // A tween of one value from its start (read when the tween starts) to an end value.
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Func<Action<float>> capture;
        private Action<float> apply;
        internal Ease ease = Ease.OutQuad;

        // `capture` reads the start value and returns the setter for an eased fraction 0..1.
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> capture)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.capture = capture;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override void Startup()
        {
            if (target != null)
            {
                apply = capture();
            }
        }

        internal override void Goto(float time)
        {
            if (apply == null || target == null)
            {
                // Target destroyed: the tween stops quietly, as DOTween's safe mode does.
                killed = !nested;
                return;
            }
            float fraction = duration > 0f ? Math.Min(1f, Math.Max(0f, time / duration)) : 1f;
            apply(EaseValue(ease, fraction));
        }

        internal override void Rewind()
        {
            if (started)
            {
                Goto(0f);
            }
        }

        internal static float EaseValue(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return 1f - (1f - t) * (1f - t);
                case Ease.InOutCubic:
                    if (t < 0.5f)
                    {
                        return 4f * t * t * t;
                    }
                    float u = -2f * t + 2f;
                    return 1f - u * u * u / 2f;
                default:
                    return t;
            }
        }
    }

    // Tweens, intervals and callbacks laid out on one timeline.
    public class Sequence : Tween
    {
        private class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
        }

        private readonly List<Item> items = new List<Item>();
        private List<Item> ordered;
        private float duration;
        private float lastStart;

        internal override float Duration
        {
            get { return duration; }
        }

        /// <summary>
        /// Nothing here checks whether the tween is already in a Sequence or has been killed.
        /// DOTween refuses such a tween with a warning and leaves the Sequence unchanged.
        /// </summary>
        public Sequence Append(Tween tween)
        {
            lastStart = duration;
            return Add(duration, tween);
        }

        public Sequence Join(Tween tween)
        {
            return Add(lastStart, tween);
        }

        private Sequence Add(float atPosition, Tween tween)
        {
            tween.nested = true;
            items.Add(new Item { at = atPosition, tween = tween });
            // A nested tween adds only one loop's length here, and Goto plays it once. In DOTween,
            // every loop of a nested tween counts toward the Sequence's length.
            duration = Math.Max(duration, atPosition + tween.Duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += Math.Max(0f, interval);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        internal override void Startup()
        {
            ordered = items.OrderBy(item => item.at).ToList();
        }

        internal override void Goto(float time)
        {
            if (ordered == null || ordered.Count != items.Count)
            {
                Startup();
            }
            foreach (Item item in ordered)
            {
                if (item.at > time)
                {
                    break;
                }
                if (item.done)
                {
                    continue;
                }
                if (item.callback != null)
                {
                    item.done = true;
                    item.callback();
                    continue;
                }
                Tween tween = item.tween;
                if (tween.killed)
                {
                    item.done = true;
                    continue;
                }
                if (!tween.started)
                {
                    tween.started = true;
                    tween.Startup();
                }
                float local = Math.Min(time - item.at, tween.Duration);
                tween.Goto(local);
                if (local >= tween.Duration)
                {
                    item.done = true;
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            }
        }

        internal override void Rewind()
        {
            if (ordered == null)
            {
                return;
            }
            for (int i = ordered.Count - 1; i >= 0; i--)
            {
                Item item = ordered[i];
                item.done = false;
                if (item.tween != null && item.tween.started)
                {
                    item.tween.Rewind();
                }
            }
        }
    }
}
