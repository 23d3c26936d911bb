/*
 * Blinks a sprite by ramping its alpha down to 0 and back up to 1 at a set rate while IsTintAlpha
 * is true. When the flag turns false, Update hides the sprite and resets it to full alpha.
 * Initialize must run before the flag is set or Update runs, because both use uiGo.
 */
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class TintAlphaEle : MonoBehaviour
    {
        #region 参数属性
        private bool isTintAlpha;
        public bool IsTintAlpha
        {
            get { return isTintAlpha; }
            // Turning the flag on reactivates the hidden sprite right away, while turning it off
            // is handled on the next Update.
            set
            {
                isTintAlpha = value;
                if (isTintAlpha && !uiGo.activeSelf)
                {
                    uiGo.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Alpha change per second. A speed of 2 fades out in 0.5 seconds and completes a full
        /// blink in 1 second.
        /// </summary>
        private float speed;
        #endregion

        #region 组件成员
        private GameObject uiGo;
        private UI2DSprite uiSprite;
        /// <summary>
        /// Fade direction: true while fading toward 0 and false while rising toward 1. It flips at
        /// each clamped end.
        /// </summary>
        private bool reduseOp = true;
        #endregion

        #region 构造、析构函数

        protected void Start()
        {
        }

        #endregion

        #region 组件UI开放方法

        public void Initialize(Sprite inSprite, int depth, float inSpeed)
        {
            isTintAlpha = false;
            speed = inSpeed;

            uiSprite = gameObject.AddUISprite("TintAlphaGo", inSprite, depth);
            uiGo = uiSprite.gameObject;
        }

        #endregion
        #region 内部逻辑

        protected void Update()
        {
            if (isTintAlpha)
            {
                if (reduseOp)
                {
                    uiSprite.alpha -= speed * Time.deltaTime;
                    if (uiSprite.alpha <= 0)
                    {
                        uiSprite.alpha = 0;
                        reduseOp = false;
                    }
                }
                else
                {
                    uiSprite.alpha += speed * Time.deltaTime;
                    if (uiSprite.alpha >= 1)
                    {
                        uiSprite.alpha = 1;
                        reduseOp = true;
                    }
                }
            }
            else
            {
                // The activeSelf check means the hide and the alpha reset happen once per stop,
                // not every frame.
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
