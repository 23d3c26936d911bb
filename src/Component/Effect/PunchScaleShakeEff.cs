using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    /// <summary>
    /// A repeating scale punch: every Interval seconds the object swells to Punch times its size
    /// and springs back within Duration seconds.
    /// </summary>
    public class PunchScaleShakeEff : MonoBehaviour
    {
        public float Interval = 1.5f;
        public float Duration = 0.4f;
        public float Punch = 1.3f;
        private Vector3 baseScale;
        private float time;

        private void Start()
        {
            baseScale = transform.localScale;
        }

        private void Update()
        {
            time += Time.deltaTime;
            if (time >= Interval)
                time -= Interval;
            float k = 1f;
            if (time < Duration)
            {
                // A damped wave: up to Punch, then a smaller overshoot below 1, then rest.
                float p = time / Duration;
                k = 1f + (Punch - 1f) * Mathf.Sin(p * 2 * Mathf.PI) * (1f - p);
            }
            transform.localScale = baseScale * k;
        }
    }
}
