/*
 * Holds a mutable integer X/Y pair nested in the save page.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicSaveGamePage : BaseGamePage
    {
        /// <summary>
        /// Being a class, assigned copies share one instance, so edits show everywhere.
        /// </summary>
        public class Point
        {
            public int X;
            public int Y;

            public Point(int inX, int inY)
            {
                X = inX;
                Y = inY;
            }
        }
    }
}
