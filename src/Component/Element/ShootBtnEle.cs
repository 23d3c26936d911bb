/*
 * Shoot button that flips between two "on" sprites while held and goes back to the idle sprite on
 * release or drag-out. Only a release calls ReleaseAction. Intial must run first, because it loads
 * the sprites and creates the ButtonEle that Update and the handlers use.
 */
using Assets.Scripts.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class ShootBtnEle : MonoBehaviour
    {
        #region 参数属性

        #endregion
        /// <summary>
        /// Seconds each "on" frame stays up before the next one.
        /// </summary>
        private const float spriteFrameDelayDefault = 0.1f;

        #region 组件成员
        private bool isEffect = false;
        private int index = 0;
        private float spriteFrameDelay = 0f;
        List<Sprite> spriteList;

        Sprite sprite;
        private ButtonEle buttonEle;

        public Action ReleaseAction = null;
        #endregion
        #region 构造、析构函数

        protected void Start()
        {
        }

        #endregion

        #region 组件UI开放方法

        public void Intial()
        {
            spriteList = new List<Sprite>();
            spriteList.Add(Res.SpriteGet("PlayScreen", "btn_shoot_on_0", true));
            spriteList.Add(Res.SpriteGet("PlayScreen", "btn_shoot_on_1", true));
            sprite = Res.SpriteGet("PlayScreen", "btn_shoot", true);

            buttonEle = gameObject.AddGo("Shoot", GameProc.Text_Empty).AddComponent<ButtonEle>();
            buttonEle.Initialize(2, new Vector2(0, 0), sprite, null, null, false);
            buttonEle.OnPress += OnButtonPress;
            buttonEle.OnDragOut += OnButtonDragOut;
            buttonEle.OnRelease += OnButtonRelease;

        }

        /// <summary>
        /// Only starts the flashing. Because spriteFrameDelay starts at 0, the first frame change
        /// happens on the next Update.
        /// </summary>
        private void OnButtonPress(GameObject go)
        {
            isEffect = true;
        }

        /// <summary>
        /// Dragging off stops the flashing and restores the idle sprite without firing
        /// ReleaseAction.
        /// </summary>
        private void OnButtonDragOut(GameObject go)
        {
            isEffect = false;
            buttonEle.Sprite = sprite;
        }

        private void OnButtonRelease(GameObject go)
        {
            isEffect = false;
            buttonEle.Sprite = sprite;
            // The idle sprite is restored before the callback runs. A null ReleaseAction is
            // allowed.
            if (ReleaseAction != null)
                ReleaseAction();
        }
        #endregion

        #region 内部逻辑

        protected void Update()
        {
            if (isEffect)
            {
                FrameAction();
            }
        }
        /// <summary>
        /// index starts at 0, so the first tick shows "btn_shoot_on_1". After 0.1 seconds it wraps
        /// to 0, and so on. index and the remaining delay carry over between presses.
        /// </summary>
        public void FrameAction()
        {
            if (spriteList != null && spriteList.Count > 0)
            {
                if (spriteFrameDelay > 0)
                {

                    spriteFrameDelay -= Time.deltaTime;
                }
                else
                {
                    index++;
                    if (index > spriteList.Count - 1)
                    {
                        index = 0;
                    }
                    buttonEle.Sprite = spriteList[index];
                    spriteFrameDelay = spriteFrameDelayDefault;
                }
            }
        }
        #endregion
    }

}
