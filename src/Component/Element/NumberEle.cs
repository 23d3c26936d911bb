/*
 * Animated integer label. SetNumber shows a value at once. A caller that changes tarNumber makes
 * Update walk curNumber toward it one step at a time, waiting DelaySet seconds between steps.
 */
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class NumberEle : MonoBehaviour
    {
        public float DelaySet;
        public float Delay;

        #region 动画轨迹
        #endregion

        #region 特效贴图

        public UILabel numberLabel;
        #endregion

        #region 
        public int curNumber;
        public int tarNumber;
        #endregion

        #region 方法

        #region
        protected void Start()
        {

        }
        public void Initialize()
        {
            numberLabel = this.gameObject.AddTTLabel("numberLabel", Res.Arial, 20, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            numberLabel.text = "0";
            numberLabel.color = Color.white;
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.effectStyle = UILabel.Effect.Shadow;
            numberLabel.transform.localPosition = new Vector3(0, 0, 0);
        }

        /// <summary>
        /// Making both values equal stops any running count, since Update returns while they match.
        /// </summary>
        public void SetNumber(int number)
        {
            curNumber = number;
            tarNumber = number;
            numberLabel.text = tarNumber.ToString();
        }
        #endregion

        protected void Update()
        {
            if (curNumber == tarNumber)
                return;

            // Delay is reset only after a step, so a Delay set before tarNumber changes also holds
            // back the first step.
            if (Delay > 0)
            {
                Delay -= Time.deltaTime;
                return;
            }

            if (curNumber < tarNumber)
            {
                // Each step is a fifth of the gap rounded down, or 1 once the gap is under 5. From
                // 0 toward 100 the count shows 20, 36, 48, 58, 66 and so on, and ends with single
                // steps.
                if ((tarNumber - curNumber) / 5.0f < 1)
                {
                    curNumber += 1;
                }
                else
                {
                    curNumber += (tarNumber - curNumber) / 5;
                }
            }
            else if (curNumber > tarNumber)
            {
                if ((curNumber - tarNumber) / 5.0f < 1)
                {
                    curNumber -= 1;
                }
                else
                {
                    curNumber -= (curNumber - tarNumber) / 5;
                }
            }

            numberLabel.text = curNumber.ToString();

            Delay = DelaySet;
        }
        #endregion
    }
}
