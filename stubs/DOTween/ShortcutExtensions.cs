// Small replacement of DOTween (DG.Tweening): the Transform shortcuts the game uses, and DOKill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Kills this target's tweens (their callbacks are not called).
        public static void DOKill(this Component target)
        {
            DOTween.Kill(target);
        }

        /// <summary>
        /// The snapping argument is ignored in this stub (here and in the X and Y variants); in
        /// DOTween, true rounds the moved values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return SimpleTweener.Vector(target, () => target.localPosition, v => target.localPosition = v, s => endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return SimpleTweener.Vector(target, () => target.localPosition, v => target.localPosition = v,
                s => new Vector3(endValue, s.y, s.z), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return SimpleTweener.Vector(target, () => target.localPosition, v => target.localPosition = v,
                s => new Vector3(s.x, endValue, s.z), duration);
        }

        // Each angle takes the shortest way to its end value (DOTween's RotateMode.Fast).
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return SimpleTweener.Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v,
                s => new Vector3(s.x + Shortest(endValue.x - s.x), s.y + Shortest(endValue.y - s.y), s.z + Shortest(endValue.z - s.z)), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return SimpleTweener.Vector(target, () => target.localScale, v => target.localScale = v, s => endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // The scale swings around its start by punch, vibrato times, fading out, and ends back at the start.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // The elasticity argument is ignored in this stub, while in DOTween it sets how far
            // the scale swings back past its start.
            var t = new SimpleTweener(target, duration);
            Vector3 start = Vector3.zero;
            t.begin = () => { start = target.localScale; return 0f; };
            t.apply = p => target.localScale = p >= 1f ? start
                : start + punch * ((float)Math.Sin(p * Math.PI * Math.Max(1, vibrato)) * (1f - p));
            return t;
        }

        private static float Shortest(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }
    }
}
