/*
 * Animates one sprite as a repeating pulse: after a start delay it grows from half size toward 0.9
 * scale over each period while its alpha rises and then fades, then snaps back to its resting look
 * and starts again. Initialize must run before the first Update, because Update and SetDepth use
 * the sprite it fetches.
 */
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class ToxicEle : MonoBehaviour
    {
        private UI2DSprite uI2DSprite;
        private float runTime;
        private float updateTime;
        public float DelayUpdateTime;//延遲時間
        public float PeriodTime;//週期時間

        private float initScale;
        private float curScale;
        private float initOpacity;

        protected void Start()
        {

        }


        public void Initialize()
        {
            uI2DSprite = this.gameObject.GetComponent<UI2DSprite>();
            initScale = 0.5f;
            this.transform.localScale = new Vector3(initScale, initScale, 1f);
            initOpacity = 0.3f;
            uI2DSprite.alpha = initOpacity;
        }


        public void SetDepth(int depth)
        {
            uI2DSprite.depth = depth;
        }


        protected void Update()
        {

            //--延遲
            runTime += Time.deltaTime;
            // Nothing changes until the accumulated run time passes the delay; runTime keeps
            // growing afterwards, so the delay is waited only once.
            if (runTime < DelayUpdateTime)
            {
                return;
            }

            //隔段時間 會週期性地 放大 變小
            if (updateTime <= PeriodTime)
            {
                updateTime += Time.deltaTime;
                curScale = Mathf.SmoothStep(initScale, 0.9f, updateTime / PeriodTime);
                this.transform.localScale = new Vector3(curScale, curScale, 1f);

                //--變化 alpha
                if (updateTime <= PeriodTime * 2f / 7f)
                {
                    // Alpha rises from 0.4 to 0.6 over the first 2/7 of the period, which is about
                    // 0.29 s when PeriodTime is 1.
                    uI2DSprite.alpha = Mathf.SmoothStep(0.4f, 0.6f, updateTime / (PeriodTime * 2f / 7f));
                }
                else
                {
                    // The remaining 5/7 fades alpha from 0.6 down to 0.1; subtracting the rise
                    // span restarts t at 0 where the rise ended.
                    uI2DSprite.alpha = Mathf.SmoothStep(0.6f, 0.1f, (updateTime - PeriodTime * 2f / 7f) / (PeriodTime * 5f / 7f));
                }
            }
            else
            {
                // Once updateTime passes PeriodTime, one frame shows the resting scale 0.5 and
                // alpha 0.3 before the next cycle begins.
                this.transform.localScale = new Vector3(initScale, initScale, 1f);
                uI2DSprite.alpha = initOpacity;
                updateTime = 0.0f;
            }
        }
    }
}
