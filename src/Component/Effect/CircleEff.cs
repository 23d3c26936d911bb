using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    /// <summary>
    /// Moves the object round an ellipse about a centre (local position), a half-width across and
    /// b half-height, one turn every Period seconds.
    /// </summary>
    public class CircleEff : MonoBehaviour
    {
        public float Period = 6f;
        private Vector3 center;
        private float a;
        private float b;
        private float angle;

        public void Intial(Vector3 center, float a, float b)
        {
            this.center = center;
            this.a = a;
            this.b = b;
            angle = 0;
            Place();
        }

        private void Update()
        {
            angle += 2 * Mathf.PI * Time.deltaTime / Period;
            if (angle > 2 * Mathf.PI)
                angle -= 2 * Mathf.PI;
            Place();
        }

        private void Place()
        {
            transform.localPosition = center + new Vector3(a * Mathf.Cos(angle), b * Mathf.Sin(angle), 0);
        }
    }
}
