/*
 * Shows an aiming beam sprite anchored at the bubble's position, tinted to match the current
 * bubble kind. Every frame the beam's alpha pulses between 0.5 and 1. Intial must run before the
 * first Update, because Update reads the sprite that Intial creates.
 */
using UnityEngine;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Element
{
    public class BatteryPlayVEle : MonoBehaviour
    {
        private UI2DSprite battery;

        /// <summary>
        /// True while the beam is fading out and false while it is fading in. It starts false, so
        /// the first change is a fade-in.
        /// </summary>
        bool BatteryTintColorFlag = false;
        protected void Start()
        {
        }

        public void Intial()
        {
            gameObject.transform.localPosition = BubbleEle.curBublePosition;
            // With a bottom pivot, the sprite's base sits on the bubble position and the beam
            // extends upward from it.
            battery = gameObject.AddUISprite("battery", "PlayScreen", "guangshu", 19, new Vector2(0, 0), UIWidget.Pivot.Bottom, false);

        }

        /// <summary>
        /// Dark and unlisted kinds leave the beam white. Bomb makes it black.
        /// </summary>
        public void SetColor(BubbleKind bubbleKind)
        {
            switch (bubbleKind)
            {
                case BubbleKind.LightBlue:
                    battery.color = new Color(0 / 255f, 227 / 255f, 227 / 255f);
                    break;
                case BubbleKind.Blue:
                    battery.color = new Color(0 / 255f, 171 / 255f, 255 / 255f);
                    break;
                case BubbleKind.Red:
                    battery.color = new Color(211 / 255f, 0 / 255f, 0 / 255f);
                    break;
                case BubbleKind.LightRed:
                    battery.color = new Color(235 / 255f, 8 / 255f, 217 / 255f);
                    break;
                case BubbleKind.Orange:
                    battery.color = new Color(224 / 255f, 157 / 255f, 0 / 255f);
                    break;
                case BubbleKind.Purple:
                    battery.color = new Color(177 / 255f, 23 / 255f, 230 / 255f);
                    break;
                case BubbleKind.Yellow:
                    battery.color = new Color(245 / 255f, 229 / 255f, 0 / 255f);
                    break;
                case BubbleKind.Green:
                    battery.color = new Color(5 / 255f, 206 / 255f, 0.8f / 255f);
                    break;
                case BubbleKind.Dark:
                    battery.color = Color.white;
                    break;
                case BubbleKind.Special:
                    battery.color = new Color(178 / 255f, 23 / 255f, 232 / 255f);
                    break;
                case BubbleKind.Bomb:
                    battery.color = Color.black;
                    break;
                default:
                    battery.color = Color.white;
                    break;
            }
        }

        public void SetRotation(Vector2 inVector2)
        {

        }

        /// <summary>
        /// Alpha changes by 0.6 per second. Covering the 0.5 range takes about 0.83 s each way, so
        /// one full pulse lasts about 1.7 s.
        /// </summary>
        void BatteryTintColor()
        {
            if (battery.alpha <= 1 && BatteryTintColorFlag)
            {
                battery.alpha -= 0.6f * Time.deltaTime;
            }
            else if (battery.alpha <= 1 && !BatteryTintColorFlag)
            {
                battery.alpha += 0.6f * Time.deltaTime;
            }

            // Overshooting either end is clamped back to 0.5 or 1, and the direction flips.
            if (battery.alpha <= 0.5f && BatteryTintColorFlag)
            {
                battery.alpha = 0.5f;
                BatteryTintColorFlag = false;
            }
            if (battery.alpha >= 1f && !BatteryTintColorFlag)
            {
                battery.alpha = 1f;
                BatteryTintColorFlag = true;
            }
        }

        protected void Update()
        {
            BatteryTintColor();
        }
    }
}
