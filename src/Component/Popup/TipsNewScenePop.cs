/*
 * Shows a singleton notice that a new scene is unlocked. Initialize builds a dimmed mask, a
 * background image, a two-line message and an OK button. Intial(n) swaps in the unlock image for
 * scene n+1 and appends that scene's underlined title to the message. Show plays the unlock sound
 * when sound is on, and the OK button closes the pop and re-enables the current game page.
 */
using System;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsNewScenePop : Pop
    {
        private static TipsNewScenePop _instance;

        /// <summary>
        /// Serial of the scene that triggered the notice; Intial maps it to the next scene's image
        /// and title.
        /// </summary>
        public int CurSceneSerial = 1;

        private GameObject Container;

        private UI2DSprite bg;
        private UILabel contentLabel;

        public static TipsNewScenePop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("TipsNewScenePop", "POP").AddComponent<TipsNewScenePop>();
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
            bgMask.AddClickTrigger(new EventDelegate()
            {
            });

            // Default image until Intial picks another; the message label and OK button are
            // parented to this first sprite.
            bg = Container.AddUISprite("bg", "choose_level", "unlock_scene_1", 0, new Vector2(0, 0), false);

            // A left pivot at x -160 starts every message line from the same left edge, however
            // long the text is.
            contentLabel = bg.gameObject.AddTTLabel("contentLabel", Util.Res.Arial, 22, new Vector2(-160, -62));
            contentLabel.fontStyle = FontStyle.Bold;
            contentLabel.pivot = UIWidget.Pivot.Left;
            contentLabel.color = new Color(1f, 1f, 1f);
            contentLabel.spacingX = 2;
            contentLabel.spacingY = 4;
            contentLabel.text = Util.Res.WordsGet("words_2", "TipsCongratulations1");
            contentLabel.text += "\n" + Util.Res.WordsGet("words_2", "TipsCongratulations2");

            var btnYes = bg.gameObject.AddGo("btnYes", String.Empty).AddComponent<Element.ButtonEle>();
            btnYes.Initialize(2, new Vector2(0, -129f), Util.Res.SpriteGet("choose_level", "btn_sure"));
            btnYes.OnRelease += OnBtnCloseRelease;
        }

        public void Intial(int inSceneSerial)
        {
            CurSceneSerial = inSceneSerial;

            // Serial n selects the assets for scene n+1, so 2 gives unlock_scene_3 and
            // TITLE_SCENE_3. Serial 5, or any value outside 1 to 4, leaves the image and text as
            // they were.
            switch (CurSceneSerial)
            {
                case 1:
                    // Each case adds another "bg" sprite under Container and points bg at it,
                    // while the label and button stay on the sprite built in Initialize.
                    bg = Container.AddUISprite("bg", "choose_level", "unlock_scene_2", 0, new Vector2(0, 0), false);
                    contentLabel.text = Util.Res.WordsGet("words_2", "TipsCongratulations1");
                    contentLabel.text += "\n" + Util.Res.WordsGet("words_2", "TipsCongratulations2");
                    // The title follows the second line directly, with no separator, wrapped in
                    // NGUI underline markup.
                    contentLabel.text += "[u]" + Util.Res.WordsGet("words_1", "TITLE_SCENE_2") + "[/u]";
                    break;
                case 2:
                    bg = Container.AddUISprite("bg", "choose_level", "unlock_scene_3", 0, new Vector2(0, 0), false);
                    contentLabel.text = Util.Res.WordsGet("words_2", "TipsCongratulations1");
                    contentLabel.text += "\n" + Util.Res.WordsGet("words_2", "TipsCongratulations2");
                    contentLabel.text += "[u]" + Util.Res.WordsGet("words_1", "TITLE_SCENE_3") + "[/u]";
                    break;
                case 3:
                    bg = Container.AddUISprite("bg", "choose_level", "unlock_scene_4", 0, new Vector2(0, 0), false);
                    contentLabel.text = Util.Res.WordsGet("words_2", "TipsCongratulations1");
                    contentLabel.text += "\n" + Util.Res.WordsGet("words_2", "TipsCongratulations2");
                    contentLabel.text += "[u]" + Util.Res.WordsGet("words_1", "TITLE_SCENE_4") + "[/u]";
                    break;
                case 4:
                    bg = Container.AddUISprite("bg", "choose_level", "unlock_scene_5", 0, new Vector2(0, 0), false);
                    contentLabel.text = Util.Res.WordsGet("words_2", "TipsCongratulations1");
                    contentLabel.text += "\n" + Util.Res.WordsGet("words_2", "TipsCongratulations2");
                    contentLabel.text += "[u]" + Util.Res.WordsGet("words_1", "TITLE_SCENE_5") + "[/u]";
                    break;
                case 5:
                    break;
            }
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);

            // The clip is played only when the sound setting is on and is looked up by key in
            // Res.AudioClips.
            if (Data.CommonSetting.Instance.IsSound)
            {
                AudioSource.PlayClipAtPoint(Util.Res.AudioClips["unlockscene"], gameObject.transform.position);
            }
        }

        void OnBtnCloseRelease(GameObject go)
        {
            Close();

            // Re-enables the game page after Close; nothing in this class disables it.
            if (Component.Page.BaseGamePage.Current != null)
            {
                Component.Page.BaseGamePage.Current.enabled = true;
            }
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
