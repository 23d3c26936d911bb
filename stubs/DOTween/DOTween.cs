// Small replacement of DOTween (DG.Tweening): DOTween.To and Clear, and the hidden "[DOTween]" component that
// advances every tween once per frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent runner;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return SimpleTweener.Float(null, () => getter(), x => setter(x), endValue, duration);
        }

        // Kills every tween (their callbacks are not called).
        public static void Clear()
        {
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }

        internal static void Kill(UnityEngine.Object target)
        {
            foreach (Tween t in tweens)
                if (ReferenceEquals(t.target, target)) t.killed = true;
        }

        internal static void Add(Tween t)
        {
            if (runner == null)
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            tweens.Add(t);
        }

        internal static void Advance(float dt)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.Step(dt)) tweens.Remove(t);
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Advance(Time.deltaTime);
        }
    }
}
