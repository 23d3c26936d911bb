/*
 * Runs the settings screen, a lazily created singleton page that toggles music and sound, picks
 * one of two bubble styles, and opens help, an external games page or a support mail. Each toggle
 * flips a flag on CommonSetting and then calls a refresh method that updates the button sprite,
 * and for music also starts or stops the background music. The refresh methods read the button
 * fields, so each runs only after its button is created in Initialize. Escape and the back
 * handlers return to HomePage, whose Show hides this page through PageBase.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Element;

namespace Assets.Scripts.Component.Page
{
    public class SettingPage : PageBase
    {

        private static SettingPage _instance;
        public static SettingPage Instance
        {
            get
            {
                if (_instance != null) return _instance;
                // First access builds the page under the first UIRoot on the "UI" layer and runs
                // Initialize once.
                _instance = UIRoot.list[0].gameObject.AddGo("SettingPage", "UI").AddComponent<SettingPage>();
                _instance.Initialize();
                return _instance;
            }
        }

        private ButtonEle btnMusic;
        private ButtonEle btnSound;
        /// <summary>
        /// The two style buttons act as a pair of radio buttons bound to IsBubbleTypeContainsNum:
        /// style 1 means false, style 2 means true.
        /// </summary>
        private ButtonEle btnBubbleStyle1;
        private ButtonEle btnBubbleStyle2;
        public override void Initialize()
        {
            base.Initialize();
            UI2DSprite bg = gameObject.AddUISprite("bg", "Background", "di", 0, new Vector2(0, 0), false);
            UI2DSprite settingTitle = bg.gameObject.AddUISprite("settingTitle", "settingscreen", "setting_title", 1, new Vector2(0, 279), true);
            UI2DSprite settingball = bg.gameObject.AddUISprite("settingBall", "settingscreen", "setting_ball", 1, new Vector2(-49, -46), true);
            
            ButtonEle btnHelp = bg.gameObject.AddGo("btnHelp").AddComponent<ButtonEle>();
            btnHelp.Initialize(2, new Vector3(189, 352, 0), Res.SpriteGet("settingscreen", "btn_help"), Res.SpriteGet("settingscreen", "btn_help_on"));
            btnHelp.OnRelease += OnHelpRelease;
            btnMusic = bg.gameObject.AddGo("btnMusic").AddComponent<ButtonEle>();
            btnMusic.Initialize(2, new Vector2(72, 152), Res.SpriteGet("pause", "btn_music"), null, null, false);
            btnMusic.OnRelease += OnMusicRelease;
            // Sets the sprite from the stored setting right after the button exists; with music
            // enabled this also starts the background music if it is stopped.
            BtnMusicRefresh();
            btnSound = bg.gameObject.AddGo("btnSound").AddComponent<ButtonEle>();
            btnSound.Initialize(2, new Vector2(-72, 152), Res.SpriteGet("pause", "btn_sound"), null, null, false);
            btnSound.OnRelease += OnSoundRelease;
            BtnSoundRefresh();
            btnBubbleStyle1 = bg.gameObject.AddGo("btnBubbleStyle1").AddComponent<ButtonEle>();
            btnBubbleStyle1.Initialize(2, new Vector2(139, -35), Res.SpriteGet("settingscreen", "btn_chose"));
            btnBubbleStyle1.OnRelease += OnbtnBubbleStyle1Release;
            btnBubbleStyle2 = bg.gameObject.AddGo("btnBubbleStyle2").AddComponent<ButtonEle>();
            btnBubbleStyle2.Initialize(2, new Vector2(139, -112), Res.SpriteGet("settingscreen", "btn_chose"));
            btnBubbleStyle2.OnRelease += OnbtnBubbleStyle2Release;
            // Called after both style buttons exist, since the refresh sets both sprites.
            BtnBubbleStyleRefresh();
            ButtonEle btnMore = bg.gameObject.AddGo("btnMore").AddComponent<ButtonEle>();
            btnMore.Initialize(2, new Vector3(-106, -227), Res.SpriteGet("homepage", "btn_feature"));
            btnMore.OnRelease += OnMoreRelease;
            btnMore.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            ButtonEle btnMail = bg.gameObject.AddGo("btnMail").AddComponent<ButtonEle>();
            btnMail.Initialize(2, new Vector3(106, -227), Res.SpriteGet("homepage", "btn_feedback"));
            btnMail.OnRelease += OnMailRelease;
            btnMail.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
        }

        private void OnBackRelease(GameObject go)
        {
            if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                HomePage.Instance.Show(true);
            }
        }
        private void OnHelpRelease(GameObject go)
        {
            HelpPage.Instance.Show(true);
        }
        private void OnMusicRelease(GameObject go)
        {
            // Resets the pressed button to full scale before flipping the stored flag.
            go.transform.localScale = new Vector3(1, 1, 1);
            CommonSetting.Instance.IsMusic = !CommonSetting.Instance.IsMusic;
            BtnMusicRefresh();
        }
        private void BtnMusicRefresh()
        {
            // The "_on" sprite marks the muted state: music on shows btn_music, music off shows
            // btn_music_on and stops the background music.
            if (CommonSetting.Instance.IsMusic)
            {
                btnMusic.Sprite = Res.SpriteGet("pause", "btn_music");
                // Play is skipped when music is already playing, so toggling on does not restart
                // the clip.
                if (!GameRoot.Instance.BgMusic.isPlaying)
                    GameRoot.Instance.BgMusic.Play();
            }
            else
            {
                btnMusic.Sprite = Res.SpriteGet("pause", "btn_music_on");
                GameRoot.Instance.BgMusic.Stop();
            }
        }
        private void OnSoundRelease(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            CommonSetting.Instance.IsSound = !CommonSetting.Instance.IsSound;
            BtnSoundRefresh();
        }
        private void BtnSoundRefresh()
        {
            // Only the sprite changes here; the sound flag is read elsewhere when effects play.
            if (CommonSetting.Instance.IsSound)
            {
                btnSound.Sprite = Res.SpriteGet("pause", "btn_sound");
            }
            else
            {
                btnSound.Sprite = Res.SpriteGet("pause", "btn_sound_on");
            }
        }
        private void OnbtnBubbleStyle1Release(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            CommonSetting.Instance.IsBubbleTypeContainsNum = false;
            BtnBubbleStyleRefresh();
        }
        private void OnbtnBubbleStyle2Press(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
        }
        private void OnbtnBubbleStyle2DragOut(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
        }
        private void OnbtnBubbleStyle2Release(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            CommonSetting.Instance.IsBubbleTypeContainsNum = true;
            BtnBubbleStyleRefresh();
        }
        private void BtnBubbleStyleRefresh()
        {
            // Exactly one button shows the chosen sprite: with the flag false style 1 is marked,
            // with it true style 2 is marked.
            if (!CommonSetting.Instance.IsBubbleTypeContainsNum)
            {
                btnBubbleStyle1.Sprite = Res.SpriteGet("settingscreen", "btn_chose_on");
                btnBubbleStyle2.Sprite = Res.SpriteGet("settingscreen", "btn_chose");
            }
            else
            {
                btnBubbleStyle1.Sprite = Res.SpriteGet("settingscreen", "btn_chose");
                btnBubbleStyle2.Sprite = Res.SpriteGet("settingscreen", "btn_chose_on");
            }
        }

        private void OnMenuBackRelease(GameObject go)
        {
            HomePage.Instance.Show(true);
        }
        private void OnMoreRelease(GameObject go)
        {
            Application.OpenURL("http://www.studio.example/moregames/index.html");
        }
        private void OnMailRelease(GameObject go)
        {
            // Same subject format as the home page mail: OS name and device identifier with spaces
            // replaced by dots, an empty field and a fixed version string.
            string strSupportEmail = string.Format("Bubble.King.{0}.support:{1}-{2}-{3}", SystemInfo.operatingSystem.Replace(" ", "."), SystemInfo.deviceUniqueIdentifier.Replace(" ", "."), "", "1.0.0.0");
            Application.OpenURL(string.Format("mailto:support@studio.example?subject={0}&body={1}", strSupportEmail, ""));
        }
        protected override void Update()
        {
            base.Update();
            // Escape returns to the home page only while the UI layer is active.
            if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                HomePage.Instance.Show(true);
            }
        }
    }
}
