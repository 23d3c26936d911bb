using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    /// <summary>
    /// Bobs the object up and down round a base position: the offset runs between -range and
    /// +range at speed units per second, turning at each end.
    /// </summary>
    public class UpDownEff : MonoBehaviour
    {
        private Vector3 basePos;
        private float speed;
        private float range;
        private float offset;
        private int direction = 1;

        /// <summary>
        /// speed in units per second, range the largest offset, phase the starting offset and
        /// direction 1 to move up first (-1 down).
        /// </summary>
        public void Intial(Vector3 basePos, float speed, float range, float phase, int direction)
        {
            this.basePos = basePos;
            this.speed = speed;
            this.range = range;
            this.offset = Mathf.Clamp(phase, -range, range);
            this.direction = direction >= 0 ? 1 : -1;
            transform.localPosition = basePos + new Vector3(0, offset, 0);
        }

        private void Update()
        {
            offset += direction * speed * Time.deltaTime;
            if (offset > range)
            {
                offset = range;
                direction = -1;
            }
            else if (offset < -range)
            {
                offset = -range;
                direction = 1;
            }
            transform.localPosition = basePos + new Vector3(0, offset, 0);
        }
    }
}
