/*
 * Shows a bubble-coloured sprite that pulses its transparency. Intial must run first: it adds the
 * child sprite, bottom-pivoted at depth 19, that SetColor and the per-frame pulse both use.
 * SetColor tints the sprite by bubble kind, and Update fades its alpha steadily between 1 and 0.5.
 */
using UnityEngine;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Element {
    public class ChangeEle : MonoBehaviour {

        UI2DSprite uI2DSprite;
        /// <summary>
        /// False while alpha is rising, true while it is falling.
        /// </summary>
        bool tintColorFlag = false;

        void Start() {

        }

        public void Intial(string name) {
            uI2DSprite = gameObject.AddUISprite("UISprite", "PlayScreen", name, 19, new Vector2(0, 0), UIWidget.Pivot.Bottom);
        }

        /// <summary>
        /// Channels are written as 0–255 values divided by 255 to fit Color's 0–1 range. Dark and
        /// any unlisted kind get white, and Bomb gets black.
        /// </summary>
        public void SetColor(BubbleKind bubbleKind) {
            switch (bubbleKind) {
                case BubbleKind.LightBlue:
                    uI2DSprite.color = new Color(0, 227 / 255f, 227 / 255f);
                    break;
                case BubbleKind.Blue:
                    uI2DSprite.color = new Color(0, 171 / 255f, 1);
                    break;
                case BubbleKind.Red:
                    uI2DSprite.color = new Color(212 / 255f, 0, 0);
                    break;
                case BubbleKind.LightRed:
                    uI2DSprite.color = new Color(234 / 255f, 8 / 255f, 217 / 255f);
                    break;
                case BubbleKind.Orange:
                    uI2DSprite.color = new Color(225 / 255f, 158 / 255f, 0);
                    break;
                case BubbleKind.Purple:
                    uI2DSprite.color = new Color(177 / 255f, 23 / 255f, 231 / 255f);
                    break;
                case BubbleKind.Yellow:
                    uI2DSprite.color = new Color(246 / 255f, 231 / 255f, 0);
                    break;
                case BubbleKind.Green:
                    // The blue channel here is 0.7/255, about 0.003, effectively zero.
                    uI2DSprite.color = new Color(5 / 255F, 208 / 255F, 0.7f / 255f);
                    break;
                case BubbleKind.Dark:
                    uI2DSprite.color = new Color(1, 1, 1);
                    break;
                case BubbleKind.Special:
                    uI2DSprite.color = new Color(178 / 255f, 23 / 255f, 232 / 255f);
                    break;
                case BubbleKind.Bomb:
                    uI2DSprite.color = new Color(0, 0, 0);
                    break;
                default:
                    uI2DSprite.color = new Color(1, 1, 1);
                    break;
            }
        }

        /// <summary>
        /// Alpha moves 0.6 per second, so each half of the pulse between 1 and 0.5 takes about 0.83
        /// s, and a full cycle about 1.67 s. Reaching either limit clamps alpha to it and flips
        /// tintColorFlag. If alpha starts at 1 with the flag false, the first call pushes it past
        /// 1, clamps it back to 1 and starts the fall.
        /// </summary>
        private void tintColor() {
            if (uI2DSprite.alpha <= 1 && tintColorFlag) {
                uI2DSprite.alpha -= 0.6f * Time.deltaTime;
            } else if (uI2DSprite.alpha <= 1 && !tintColorFlag) {
                uI2DSprite.alpha += 0.6f * Time.deltaTime;
            }
            if (uI2DSprite.alpha <= 0.5f && tintColorFlag) {
                uI2DSprite.alpha = 0.5f;
                tintColorFlag = false;
            }
            if (uI2DSprite.alpha >= 1 && !tintColorFlag) {
                uI2DSprite.alpha = 1;
                tintColorFlag = true;
            }
        }

        // Update is called once per frame
        void Update() {
            tintColor();
        }
    }
}
