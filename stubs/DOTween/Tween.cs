// Small replacement of DOTween (DG.Tweening): Tween and Tweener, a value moved from its start to its end over a
// duration (ease-out quad), advanced each frame by the hidden "[DOTween]" component.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal UnityEngine.Object target;     // dropped once this object is destroyed (null: never)
        internal float duration, delay, elapsed;
        internal bool speedBased, started, killed;
        internal TweenCallback onComplete;
        internal Func<float> begin;             // captures the start value, returns the distance to travel
        internal Action<float> apply;           // sets the value at progress 0..1

        // Advances by dt; true when the tween is over (completed or dropped).
        internal bool Step(float dt)
        {
            if (killed) return true;
            if (!ReferenceEquals(target, null) && target == null) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started)
            {
                started = true;
                float distance = begin();
                if (speedBased) duration = duration > 0f ? distance / duration : 0f;
            }
            float p = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
            apply(p);
            if (p < 1f) return false;
            killed = true;
            if (onComplete != null) onComplete();
            return true;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class SimpleTweener : Tweener
    {
        internal SimpleTweener(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal static float Ease(float p)
        {
            return 1f - (1f - p) * (1f - p);
        }

        internal static SimpleTweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
        {
            var t = new SimpleTweener(target, duration);
            float start = 0f;
            t.begin = () => { start = get(); return Math.Abs(end - start); };
            t.apply = p => set(p >= 1f ? end : start + (end - start) * Ease(p));
            return t;
        }

        internal static SimpleTweener Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            var t = new SimpleTweener(target, duration);
            Vector3 start = Vector3.zero, stop = Vector3.zero;
            t.begin = () =>
            {
                start = get();
                stop = end(start);
                Vector3 d = stop - start;
                return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            };
            t.apply = p => set(p >= 1f ? stop : start + (stop - start) * Ease(p));
            return t;
        }
    }
}
