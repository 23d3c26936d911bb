using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Util
{
    /// <summary>
    /// Bézier curves through a list of control points, with t running from 0 (first point) to 1
    /// (last point).
    /// </summary>
    public static class BezierHelper
    {
        /// <summary>
        /// The Bernstein term C(n, i) * t^i * (1 - t)^(n - i): the weight of control point i of n + 1.
        /// </summary>
        public static float AAA(int i, int n, float t)
        {
            float binomial = 1f;
            for (int k = 0; k < i; k++)
                binomial = binomial * (n - k) / (k + 1);
            return binomial * Mathf.Pow(t, i) * Mathf.Pow(1 - t, n - i);
        }

        /// <summary>
        /// The point of the curve at t.
        /// </summary>
        public static Vector3 Bezier(List<Vector2> points, float t)
        {
            int n = points.Count - 1;
            float x = 0, y = 0;
            for (int i = 0; i <= n; i++)
            {
                float w = AAA(i, n, t);
                x += w * points[i].x;
                y += w * points[i].y;
            }
            return new Vector3(x, y, 0);
        }

        /// <summary>
        /// The direction of the curve at t, as an angle in radians from the x axis.
        /// </summary>
        public static float BezierSlope(List<Vector2> points, float t)
        {
            int n = points.Count - 1;
            float dx = 0, dy = 0;
            for (int i = 0; i < n; i++)
            {
                float w = n * AAA(i, n - 1, t);
                dx += w * (points[i + 1].x - points[i].x);
                dy += w * (points[i + 1].y - points[i].y);
            }
            return Mathf.Atan2(dy, dx);
        }
    }
}
