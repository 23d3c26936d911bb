/*
 * Draws an aiming guide of 36 dots starting from the bubble's position. Set places the dots step
 * by step along the given angle and bounces them off walls at x = ±220. It then hides every dot
 * from the first one that comes within 24 units of a bubble in lineCheckList. SetColor tints all
 * dots to match the bubble kind. Intial must run first: it creates the dots and fixes the start
 * point from the static BubbleEle.curBublePosition at that moment.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class BatteryPlayLineVEle : MonoBehaviour
    {
        /// <summary>
        /// The gap between consecutive dots along the aim line.
        /// </summary>
        private const float distance = 26;
        private const int count = 36;
        List<GameObject> linePoint;
        private Vector3 intialPosition;

        protected void Start()
        {
        }

        public void Intial()
        {
            linePoint = new List<GameObject>();
            intialPosition = BubbleEle.curBublePosition;

            for (int i = 0; i < count; i++)
            {
                UI2DSprite dian = gameObject.AddUISprite(i.ToString(), "PlayScreen", "xuxian", 22, new Vector2(0, 0), false);
                // Dots are drawn at half scale.
                dian.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                GameObject dianGo = dian.gameObject;
                dianGo.transform.localPosition = intialPosition + new Vector3(0, distance * i);
                linePoint.Add(dianGo);
                // The first three dots stay hidden, so the visible guide begins a little away from
                // the bubble.
                if (i < 3)
                {
                    dianGo.SetActive(false);
                }
            }
        }

        //第一个为弹珠位置
        public void Set(double angle, List<GameObject> lineCheckList, float downShift)
        {
            // The angle is in radians. Each dot is one 26-unit step from the previous one, and dot
            // 0 is one step from the start. addOrSub flips the horizontal direction after each
            // wall bounce.
            GameObject currentGo;
            GameObject collider;
            int addOrSub = 1;
            //左右边距限制
            for (int i = 0; i < count; i++)
            {
                currentGo = linePoint[i];
                if (i == 0)
                {
                    currentGo.transform.localPosition = intialPosition;
                }
                else
                {
                    currentGo.transform.localPosition = linePoint[i - 1].transform.localPosition;
                }
                currentGo.transform.localPosition = currentGo.transform.localPosition +
                    new Vector3(distance * Convert.ToSingle(Math.Cos(angle)) * addOrSub, distance * Convert.ToSingle(Math.Sin(angle)), 0);
                // On crossing the right wall, the dot is rebuilt from the previous dot and placed
                // on the wall. Its y rises by the distance to the wall times |tan(angle)|. For
                // example, from x = 210 at 60°, y gains 10 × 1.732 ≈ 17.3.
                if (currentGo.transform.localPosition.x > 220)
                {
                    currentGo.transform.localPosition = linePoint[i - 1].transform.localPosition;
                    currentGo.transform.localPosition = new Vector3(220, currentGo.transform.localPosition.y + (220 - currentGo.transform.localPosition.x) * Convert.ToSingle(Math.Abs(Math.Tan(angle))), 0);
                    // Later dots then travel left, giving the reflected path.
                    addOrSub = -addOrSub;
                }
                if (currentGo.transform.localPosition.x < -220)
                {
                    currentGo.transform.localPosition = linePoint[i - 1].transform.localPosition;
                    // This mirrors the right wall. Here (220 + x) is the previous dot's distance
                    // to the wall at -220.
                    currentGo.transform.localPosition = new Vector3(-220, currentGo.transform.localPosition.y + (220 + currentGo.transform.localPosition.x) * Convert.ToSingle(Math.Abs(Math.Tan(angle))), 0);
                    addOrSub = -addOrSub;
                }
            }
            //碰撞检测
            Vector3 collier;
            Vector3 lineVector3;
            Vector3 deltaVector3;
            // Once any dot touches a bubble, this flag stays true and hides every later dot.
            bool CloseLineFlag = false;
            for (int i = 0; i < count; i++)
            {
                currentGo = linePoint[i];
                // Each dot is first shown, then hidden again if it is among the first three or
                // comes after a hit.
                currentGo.SetActive(true);
                if (i < 3)
                {
                    currentGo.SetActive(false);
                }
                if (CloseLineFlag)
                {
                    currentGo.SetActive(false);
                }
                for (int j = 0; j < lineCheckList.Count; j++)
                {
                    collider = lineCheckList[j];
                    if (collider == null)
                    {
                        continue;
                    }
                    // Bubble positions are shifted by downShift before comparison.
                    collier = collider.transform.localPosition + new Vector3(0, downShift);
                    lineVector3 = currentGo.transform.localPosition;
                    deltaVector3 = collier - lineVector3;
                    // Any bubble above y = 400 is skipped and takes no part in the collision check.
                    if (collier.y > 400)
                    {
                        continue;
                    }
                    // After a hit, checking stops for the rest of this dot's bubbles.
                    if (CloseLineFlag)
                    {
                        break;
                    }
                    // Compares squared distance with 24² = 576, which avoids a square root. The
                    // touching dot itself is hidden too.
                    if (deltaVector3.x * deltaVector3.x + deltaVector3.y * deltaVector3.y < 24 * 24)
                    {
                        CloseLineFlag = true;
                        currentGo.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same palette as the beam's SetColor. Dark and unlisted kinds are white, and
        /// Bomb is black.
        /// </summary>
        public void SetColor(BubbleKind bubbleKind)
        {
            Color color = Color.white;
            switch (bubbleKind)
            {
                case BubbleKind.LightBlue:
                    color = new Color(0 / 255f, 227 / 255f, 227 / 255f);
                    break;
                case BubbleKind.Blue:
                    color = new Color(0 / 255f, 171 / 255f, 255 / 255f);
                    break;
                case BubbleKind.Red:
                    color = new Color(211 / 255f, 0 / 255f, 0 / 255f);
                    break;
                case BubbleKind.LightRed:
                    color = new Color(235 / 255f, 8 / 255f, 217 / 255f);
                    break;
                case BubbleKind.Orange:
                    color = new Color(224 / 255f, 157 / 255f, 0 / 255f);
                    break;
                case BubbleKind.Purple:
                    color = new Color(177 / 255f, 23 / 255f, 230 / 255f);
                    break;
                case BubbleKind.Yellow:
                    color = new Color(245 / 255f, 229 / 255f, 0 / 255f);
                    break;
                case BubbleKind.Green:
                    color = new Color(5 / 255f, 206 / 255f, 0.8f / 255f);
                    break;
                case BubbleKind.Dark:
                    color = Color.white;
                    break;
                case BubbleKind.Special:
                    color = new Color(178 / 255f, 23 / 255f, 232 / 255f);
                    break;
                case BubbleKind.Bomb:
                    color = Color.black;
                    break;
                default:
                    color = Color.white;
                    break;
            }

            for (int i = 0; i < linePoint.Count; i++)
            {
                GameObject lineDian = linePoint[i];
                lineDian.GetComponent<UI2DSprite>().color = color;
            }
        }

        protected void Update()
        {
        }
    }
}
