/*
 * Shows a singleton popup for passing all levels. On first access, Instance builds it under the
 * first UIRoot with a dimmed full-screen mask, a congratulation image and a yes button. Show plays
 * the "allpass" clip when sound is enabled, and the yes button simply closes the pop.
 */
using System;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsPassAllLevelPop : Pop
    {
        private static TipsPassAllLevelPop _instance;
        private GameObject Container;

        public static TipsPassAllLevelPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("TipsPassAllLevelPop", "POP").AddComponent<TipsPassAllLevelPop>();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            Container = gameObject.AddGo("Container", String.Empty);

            var bgMask = Container.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0, 0), new Vector4(2, 2, 2, 2),
                new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            bgMask.color = new Color(0, 0, 0, 0.5f);
            // The delegate is empty, so taps on the mask are caught without closing the pop.
            bgMask.AddClickTrigger(new EventDelegate()
            {
            });

            // The yes button is parented to this image, so it moves with the image.
            var bg = Container.AddUISprite("bg", "gameover", "wow", 0, new Vector2(0, 0), false);

            var btnYes = bg.gameObject.AddGo("btnBuyMore", String.Empty).AddComponent<Element.ButtonEle>();
            btnYes.Initialize(2, new Vector2(0, -6.6f), Util.Res.SpriteGet("Protack", "btn_yes"));
            btnYes.OnRelease += OnBtnCloseRelease;
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);

            // Sound plays only when the shared sound setting is on.
            if (Data.CommonSetting.Instance.IsSound)
            {
                AudioSource.PlayClipAtPoint(Util.Res.AudioClips["allpass"], gameObject.transform.position);
            }
        }

        void OnBtnCloseRelease(GameObject go)
        {
            Close();
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
