/*
 * Implements the quit confirmation popup: a dimmed full-screen mask, a promotion button and three
 * actions. Two of the actions open an external store page, one saves and quits the application,
 * and one just closes the popup. Its Update replaces the base Escape handling with the exit path.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Element;

namespace Assets.Scripts.Component.Popup
{
    public class QuitPop : Pop
    {
        public static QuitPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    // Lazily creates the popup under the first UIRoot and initializes it once.
                    _instance = Extension.AddGo(UIRoot.list[0].gameObject, "QuitPop", "POP").AddComponent<QuitPop>();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

        private static QuitPop _instance;

        public override void Initialize()
        {
            base.Initialize();
            Intial();
        }

        public void Intial()
        {
            // Sizes the mask to the root's manual width and height so it covers the screen, and
            // tints it black at 70% alpha.
            var bgMask = gameObject.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0, 0),
                new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            bgMask.color = new Color(0, 0, 0, 0.7f);

            var bg = gameObject.AddUISprite("bg", "QuitScreen", "quit_bg", 2, new Vector2(0, 0));

            var btnRecommend = bg.AddGo("btnRecommend", string.Empty).AddComponent<ButtonEle>();
            btnRecommend.Initialize(2, new Vector2(0, -59), "QuitScreen".SpriteGet("quit_rec"));
            btnRecommend.transform.localScale = new Vector3(0.95f, 0.95f, 1);
            btnRecommend.OnRelease += OnRecommendRelease;

            var btnReplay = bg.AddGo("btnReplay", string.Empty).AddComponent<ButtonEle>();
            // These buttons get a normal and a pressed sprite, unlike the promotion button.
            btnReplay.Initialize(2, new Vector2(-128, -179), "QuitScreen".SpriteGet("button_try"), "QuitScreen".SpriteGet("button_try_on"));
            btnReplay.OnRelease += OnTryRelease;

            var btnMenu = bg.AddGo("btnMenu", string.Empty).AddComponent<ButtonEle>();
            btnMenu.Initialize(2, new Vector2(0, -179), "QuitScreen".SpriteGet("button_exit"), "QuitScreen".SpriteGet("button_exit_on"));
            btnMenu.OnRelease += OnExitRelease;

            var btnContinue = bg.AddGo("btnContinue", string.Empty).AddComponent<ButtonEle>();
            btnContinue.Initialize(2, new Vector2(128, -179), "QuitScreen".SpriteGet("button_cancel"), "QuitScreen".SpriteGet("button_cancel_on"));
            btnContinue.OnRelease += OnCancelRelease;
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
        }

        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Opens the external page and then closes the popup. OnTryRelease does the same.
        /// </summary>
        private void OnRecommendRelease(GameObject go)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.melrarel.freepuzzle.games.bubblejourney&referrer=utm_source%3Dweltavex%26utm_medium%3Ddbanner%26utm_term%3D277%26utm_campaign%3DBubbleKing");
            Close();
        }

        private void OnTryRelease(GameObject go)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.melrarel.freepuzzle.games.bubblejourney&referrer=utm_source%3Dweltavex%26utm_medium%3Ddbanner%26utm_term%3D277%26utm_campaign%3DBubbleKing");
            Close();
        }

        /// <summary>
        /// Closes the popup, saves through GameRoot with an empty key, and then quits. The button
        /// argument is never read, so Update can pass null.
        /// </summary>
        private void OnExitRelease(GameObject go)
        {
            Close();
            GameRoot.Instance.DataSave(string.Empty);
            Application.Quit();
        }
        private void OnCancelRelease(GameObject go)
        {
            Close();
        }

        protected override void Update()
        {
            // Skips base.Update, so Escape takes the exit path whenever this popup is active,
            // whether or not it is CurPop. Closing deactivates the object, so Update stops once
            // the popup is closed.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnExitRelease(null);
            }
        }
    }
}
