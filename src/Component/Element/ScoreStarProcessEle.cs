/*
 * Stacks three PlayScreen sprites at depths 120 to 122 into a vertical star gauge: a back, a
 * middle sprite that fills from one end, and a front overlay drawn on top. Initialize must run
 * before SetFillAmount, because it creates the middle sprite.
 */
using Assets.Scripts.Util;
using System;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class ScoreStarProcessEle : MonoBehaviour
    {
        #region 参数属性

        #endregion

        #region 组件成员
        private UI2DSprite ScoreStarProcessBack;
        public UI2DSprite ScoreStarProcessMiddle;
        private UI2DSprite ScoreStarProcessFront;

        #endregion

        #region 构造、析构函数

        protected void Start()
        {
        }

        #endregion

        #region 组件UI开放方法

        public void Initialize()
        {
            ScoreStarProcessBack = gameObject.AddUISprite("ScoreStarProcessBack", "PlayScreen", "star_1", 120);
            // The middle sprite is 137 tall, pivoted at its bottom at y -69, flipped vertically
            // and set to vertical fill, and it starts empty.
            ScoreStarProcessMiddle = gameObject.AddUISprite("ScoreStarProcessMiddle", "PlayScreen", "star_2", 121);
            ScoreStarProcessMiddle.height = 137;
            ScoreStarProcessMiddle.pivot = UIWidget.Pivot.Bottom;
            ScoreStarProcessMiddle.transform.localPosition = new Vector3(-4.4f, -69f, 0);
            ScoreStarProcessMiddle.type = UIBasicSprite.Type.Filled;
            ScoreStarProcessMiddle.flip = UIBasicSprite.Flip.Vertically;
            ScoreStarProcessMiddle.fillDirection = UIBasicSprite.FillDirection.Vertical;
            ScoreStarProcessMiddle.fillAmount = 0f;
            ScoreStarProcessFront = gameObject.AddUISprite("ScoreStarProcessFront", "PlayScreen", "star_1_1", 122);
        }

        /// <summary>
        /// 0 shows no fill and 1 shows full, so 0.5 fills half of the 137-unit height.
        /// </summary>
        public void SetFillAmount(float infillAmount)
        {
            ScoreStarProcessMiddle.fillAmount = infillAmount;
        }

        #endregion
    }
}
