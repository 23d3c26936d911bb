/*
 * Decorates a screen with eight floating bubble sprites. Initialize creates a container and an
 * inner item container. It then adds each bubble with its own position and scale from the fields
 * below, alpha 0.7, and an UpDownEff that receives that position, two per-bubble numbers, a random
 * integer and 1. Bubbles 0 to 5 use the paopao image, and bubbles 6 and 7 use paopao1.
 */
using Assets.Scripts.Util;
using System;
using UnityEngine;
using Assets.Scripts.Component.Effect;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Component.Element
{
    public class PaoPaoEle : MonoBehaviour
    {
        #region 试图对象
        /// <summary>
        /// Outer object created by Initialize; the bubbles hang from itemContainerGo inside it.
        /// </summary>
        private GameObject containerGo;
        private GameObject itemContainerGo;

        /// <summary>
        /// Each position and scale pair sets one bubble. Initialize reads them once, so changing
        /// them later does not move bubbles that already exist.
        /// </summary>
        public Vector2 goPaoPao_0_RatioPosition = new Vector2(-203, -60);
        public Vector3 goPaoPao_0_Scale = new Vector3(0.24f, 0.24f, 0);

        public Vector2 goPaoPao_1_RatioPosition = new Vector2(-178.8f, 116.8f);
        public Vector3 goPaoPao_1_Scale = new Vector3(0.4f, 0.4f, 0);

        public Vector2 goPaoPao_2_RatioPosition = new Vector2(-225, 359);
        public Vector3 goPaoPao_2_Scale = new Vector3(0.6f, 0.6f, 0);

        public Vector2 goPaoPao_3_RatioPosition = new Vector2(185.8f, -9.8f);
        public Vector3 goPaoPao_3_Scale = new Vector3(0.24f, 0.24f, 0);

        public Vector2 goPaoPao_4_RatioPosition = new Vector2(177.4f, 158);
        public Vector3 goPaoPao_4_Scale = new Vector3(0.8f, 0.8f, 0);

        public Vector2 goPaoPao_5_RatioPosition = new Vector2(229.9f, 326.5f);
        public Vector3 goPaoPao_5_Scale = new Vector3(0.4f, 0.4f, 0);

        public Vector2 goPaoPao_6_RatioPosition = new Vector2(-100, 217);
        /// <summary>
        /// Bubbles 6 and 7 are the only ones at full scale, and the only ones drawn with the
        /// paopao1 image.
        /// </summary>
        public Vector3 goPaoPao_6_Scale = new Vector3(1f, 1f, 0);

        public Vector2 goPaoPao_7_RatioPosition = new Vector2(53, 331);
        public Vector3 goPaoPao_7_Scale = new Vector3(1f, 1f, 0);
        #endregion

        #region 方法
        #region
        public void Initialize()
        {
            this.containerGo = this.gameObject.AddGo("containerGo", "");
            this.itemContainerGo = this.containerGo.AddGo("itemContainerGo", "");

            // i runs from 0 to 7 and each value matches exactly one branch, so each bubble is
            // created once per Initialize call.
            for (int i = 0; i < 8; i++)
            {
                if (i == 0)
                {
                    UI2DSprite ui2DSprite = itemContainerGo.AddUISprite("PaoPao_0", "homepage", "paopao", 1, this.goPaoPao_0_RatioPosition, false);
                    ui2DSprite.alpha = 0.7f;
                    ui2DSprite.transform.localScale = this.goPaoPao_0_Scale;
                    var go = ui2DSprite.gameObject;
                    var upDownEff = go.AddComponent<UpDownEff>();
                    // UnityEngine.Random.Range with two int arguments excludes the maximum. The
                    // random argument here is therefore an integer from -6 to 5, drawn anew for
                    // each bubble on each call.
                    upDownEff.Intial(this.goPaoPao_0_RatioPosition, 10, 6f, UnityEngine.Random.Range(-6, 6), 1);
                }
                else if (i == 1)
                {
                    UI2DSprite ui2DSprite = itemContainerGo.AddUISprite("PaoPao_1", "homepage", "paopao", 1, this.goPaoPao_1_RatioPosition, false);
                    ui2DSprite.alpha = 0.7f;
                    ui2DSprite.transform.localScale = this.goPaoPao_1_Scale;
                    var go = ui2DSprite.gameObject;
                    var upDownEff = go.AddComponent<UpDownEff>();
                    // Bubble 1 passes 12 and 8, with a random integer from -8 to 7.
                    upDownEff.Intial(this.goPaoPao_1_RatioPosition, 12, 8, UnityEngine.Random.Range(-8, 8), 1);
                }
                else if (i == 2)
                {
                    UI2DSprite ui2DSprite = itemContainerGo.AddUISprite("PaoPao_2", "homepage", "paopao", 1, this.goPaoPao_2_RatioPosition, false);
                    ui2DSprite.alpha = 0.7f;
                    ui2DSprite.transform.localScale = this.goPaoPao_2_Scale;
                    var go = ui2DSprite.gameObject;
                    var upDownEff = go.AddComponent<UpDownEff>();
                    // Bubble 2 passes 10 and 8, but its random range is only -5 to 4.
                    upDownEff.Intial(this.goPaoPao_2_RatioPosition, 10, 8, UnityEngine.Random.Range(-5, 5), 1);
                }
                else if (i == 3)
                {
                    UI2DSprite ui2DSprite = itemContainerGo.AddUISprite("PaoPao_3", "homepage", "paopao", 1, this.goPaoPao_3_RatioPosition, false);
                    ui2DSprite.alpha = 0.7f;
                    ui2DSprite.transform.localScale = this.goPaoPao_3_Scale;
                    var go = ui2DSprite.gameObject;
                    var upDownEff = go.AddComponent<UpDownEff>();
                    // Bubble 3, the smallest at the right, passes 16 and 14, with a random integer
                    // from -14 to 13.
                    upDownEff.Intial(this.goPaoPao_3_RatioPosition, 16, 14, UnityEngine.Random.Range(-14, 14), 1);
                }
                else if (i == 4)
                {
                    UI2DSprite ui2DSprite = itemContainerGo.AddUISprite("PaoPao_4", "homepage", "paopao", 1, this.goPaoPao_4_RatioPosition, false);
                    ui2DSprite.alpha = 0.7f;
                    ui2DSprite.transform.localScale = this.goPaoPao_4_Scale;
                    var go = ui2DSprite.gameObject;
                    var upDownEff = go.AddComponent<UpDownEff>();
                    // Bubble 4 passes 20 and 12, with a random integer from -12 to 11.
                    upDownEff.Intial(this.goPaoPao_4_RatioPosition, 20, 12, UnityEngine.Random.Range(-12, 12), 1);
                }
                else if ( i == 5)
                {
                    UI2DSprite ui2DSprite = itemContainerGo.AddUISprite("PaoPao_5", "homepage", "paopao", 1, this.goPaoPao_5_RatioPosition, false);
                    ui2DSprite.alpha = 0.7f;
                    ui2DSprite.transform.localScale = this.goPaoPao_5_Scale;
                    var go = ui2DSprite.gameObject;
                    var upDownEff = go.AddComponent<UpDownEff>();
                    // Bubble 5 passes 20 and 14, with a random integer from -14 to 13.
                    upDownEff.Intial(this.goPaoPao_5_RatioPosition, 20, 14, UnityEngine.Random.Range(-14, 14), 1);
                }
                else if (i == 6)
                {
                    UI2DSprite ui2DSprite = itemContainerGo.AddUISprite("PaoPao_6", "homepage", "paopao1", 1, this.goPaoPao_6_RatioPosition, false);
                    ui2DSprite.alpha = 0.7f;
                    ui2DSprite.transform.localScale = this.goPaoPao_6_Scale;
                    var go = ui2DSprite.gameObject;
                    var upDownEff = go.AddComponent<UpDownEff>();
                    // Bubble 6 passes 20 and 6, with a random integer from -6 to 5.
                    upDownEff.Intial(this.goPaoPao_6_RatioPosition, 20, 6, UnityEngine.Random.Range(-6, 6), 1);
                }
                else if (i == 7)
                {
                    UI2DSprite ui2DSprite = itemContainerGo.AddUISprite("PaoPao_7", "homepage", "paopao1", 1, this.goPaoPao_7_RatioPosition, false);
                    ui2DSprite.alpha = 0.7f;
                    ui2DSprite.transform.localScale = this.goPaoPao_7_Scale;
                    var go = ui2DSprite.gameObject;
                    var upDownEff = go.AddComponent<UpDownEff>();
                    // Bubble 7 repeats bubble 6's arguments, so only its position and its random
                    // draw set it apart.
                    upDownEff.Intial(this.goPaoPao_7_RatioPosition, 20, 6, UnityEngine.Random.Range(-6, 6), 1);
                }
            }
        }
        #endregion
        #endregion
    }
}
