/*
 * Places two curved trails of arrow sprites under a new "ArrowContainer" child when Initialize is
 * called. Start does nothing. Each trail samples a three-point curve from BezierHelper at evenly
 * spaced parameters from 0 to 1. Each arrow is turned to follow the slope of the curve at its
 * point.
 */
using System.Collections.Generic;
using Assets.Scripts.Util;
using UnityEngine;
namespace Assets.Scripts.Component.Element
{

	public class ArrowsEle : MonoBehaviour
    {
        private GameObject containerGo;
        protected void Start()
        {
        }

        public void Initialize() 
        {
            //ContainerGo
            containerGo = gameObject.AddGo("ArrowContainer");
            List<Vector2> points = new List<Vector2>();
            points.Add(new Vector2(135, 20));
            points.Add(new Vector2(190, 55));
            points.Add(new Vector2(155, 130));
            int n = 5;
            // The loop uses <= n, so with n = 5 it places six arrows at t = 0, 0.2, 0.4, 0.6, 0.8
            // and 1.0, which puts an arrow on both ends of the curve.
            for (int i = 0; i <= n; i++)
            {
                UI2DSprite arrowsSprite = containerGo.AddUISprite("Item", "choose_bg", "arrows", 10, new Vector2(0f, 0f), false);
                arrowsSprite.gameObject.transform.localPosition = BezierHelper.Bezier(points, (float)i / n);
                // The slope is used in radians. It is offset by a quarter turn (PI/2) and
                // converted to degrees so that each sprite's Z rotation follows the curve's
                // direction at that point.
                arrowsSprite.gameObject.transform.localEulerAngles = new Vector3(0, 0, (BezierHelper.BezierSlope(points, (float)i / n) - Mathf.PI / 2) * Mathf.Rad2Deg);
            }
            points = new List<Vector2>();
            points.Add(new Vector2(-35, 220));
            points.Add(new Vector2(-140, 200));
            points.Add(new Vector2(-160, 290));
            // The second trail has n = 6, so it places seven arrows at steps of 1/6.
            n = 6;
            for (int i = 0; i <= n; i++)
            {
                UI2DSprite arrowsSprite = containerGo.AddUISprite("Item", "choose_bg", "arrows", 10, new Vector2(0f, 0f), false);
                arrowsSprite.gameObject.transform.localPosition = BezierHelper.Bezier(points, (float)i / n);
                arrowsSprite.gameObject.transform.localEulerAngles = new Vector3(0, 0, (BezierHelper.BezierSlope(points, (float)i / n) - Mathf.PI / 2) * Mathf.Rad2Deg);
            }
        }

    }
}
