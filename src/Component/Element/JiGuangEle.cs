/*
 * Shows one "jiguang" sprite that pulses while playLineEffect is true. Initialize creates the
 * sprite hidden. Each Update then either fades its alpha down to 0 and back up to 1, or hides it
 * and resets alpha to 1 once the flag is cleared. Initialize must run before the first Update,
 * because Update reads uiGo every frame.
 */
using Assets.Scripts.Util;
using Soomla;
using Soomla.Store;
using Soomla.Profile;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class JiGuangEle : MonoBehaviour
    {
        /// <summary>
        /// 播放多余粘连线消失时的光线特效
        /// </summary>
        public bool playLineEffect = false;

        #region 动画轨迹
        #endregion

        #region 特效贴图

        private GameObject uiGo;
        private UI2DSprite uiSprite;
        #endregion

        #region 方法
        /// <summary>
        /// Direction of the pulse: true fades out and false fades in. It is not reset when the
        /// effect stops, so a restart can begin with a fade-in that clamps at 1 and turns around on
        /// that same frame.
        /// </summary>
        bool reduseOp = true;
        #region
        protected void Start()
        {

        }
        public void Initialize()
        {
            playLineEffect = false;

            uiSprite = this.gameObject.AddUISprite("uiGo", Res.SpriteGet("PlayScreen", "jiguang"), 10, new Vector2(0, 0));
            uiGo = uiSprite.gameObject;
            uiGo.SetActive(false);
        }
        #endregion

        protected void Update()
        {
            if (playLineEffect)
            {
                if (!uiGo.activeSelf)
                {
                    uiGo.SetActive(true);
                    uiSprite.alpha = 1;
                }
                if (reduseOp)
                {
                    // At 1.8 alpha per second, a full fade from 1 to 0 takes about 0.56 s, so one
                    // out-and-back cycle lasts about 1.1 s.
                    uiSprite.alpha -= 1.8f * Time.deltaTime;
                    if (uiSprite.alpha <= 0)
                    {
                        uiSprite.alpha = 0;
                        reduseOp = false;
                    }
                }
                else
                {
                    uiSprite.alpha += 1.8f * Time.deltaTime;
                    if (uiSprite.alpha >= 1)
                    {
                        uiSprite.alpha = 1;
                        reduseOp = true;
                    }
                }
            }
            else
            {
                if (uiGo.activeSelf)
                {
                    uiGo.SetActive(false);
                    uiSprite.alpha = 1;
                }
            }
        }
        #endregion
    }
}
