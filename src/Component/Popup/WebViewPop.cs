/*
 * A popup that dims the screen at 0.7 alpha and opens UnityWebViewManager's view over it. Show
 * registers OnClose as the manager's close callback before opening, so closing the view also
 * closes the popup. Escape closes both the popup and the web view.
 */
namespace Assets.Scripts.Component.Popup
{
    using Assets.Scripts.Component.Element;
    using Assets.Scripts.Component.Page;
    using Assets.Scripts.Data;
    using Assets.Scripts.Util;
    using Soomla.Store;
    using System;
    using UnityEngine;

    public class WebViewPop : Pop
    {
        private static WebViewPop _instance;

        public static WebViewPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("WebViewPop", "POP").AddComponent<WebViewPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            Intial();
        }

        public void Intial()
        {

            // The mask is drawn at depth 2 and, unlike the unlock popup's mask, has no click
            // trigger.
            UI2DSprite bgMask = base.gameObject.AddUISprite("bgMask", "TRoot", "white10_10", 2, new Vector2(0f, 0f), new Vector4(2f, 2f, 2f, 2f), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
            bgMask.color = new Color(0f, 0f, 0f, 0.7f);
        }

        public override void Show(bool autoClose = false)
        {
            base.Show(autoClose);
            // The callback is set before the view opens, so a close that happens at once still
            // reaches this popup.
            UnityWebViewManager.CloseAction = new Action(OnClose);
            UnityWebViewManager.Instance.Show();
        }

        public override void Close()
        {
            base.Close();
        }

        private void OnCloseRelease(GameObject go)
        {
            base.Close();
            UnityWebViewManager.Instance.Close();
        }

        private void OnClose()
        {
            base.Close();
        }

        protected override void Update()
        {
            // Update does not call base.Update; it checks only the Escape key.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnCloseRelease(null);
            }
        }

    }
}
