/*
 * Implements the pause popup, which stops the running game page while open and lets the player
 * toggle music and sound, pick one of two shooting modes, replay, go back to a menu or resume.
 * Show hides BaseGamePage.Current and starts a tween on an empty child object that serves only as
 * a timer. When the tween completes, OnShowAd may show an interstitial, unless Close has already
 * cleared _adEnabled and killed the tween. Each toggle handler writes its setting to
 * CommonSetting.Instance and then calls a Refresh method that picks sprites from that setting.
 * Replay and menu copy the game page's scene identifiers into public fields before hiding the
 * page, then open the next page with them.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Page;
using DG.Tweening;

namespace Assets.Scripts.Component.Popup
{
    public class PausePop : Pop
    {
        /// <summary>
        /// Counts eligible pauses for the ad interval. It is static and never saved, so it restarts
        /// at zero on every launch.
        /// </summary>
        private static int _popupCount;
        /// <summary>
        /// Set in Show and cleared in Close. The tween callback checks it, so an ad only follows a
        /// pause that is still open.
        /// </summary>
        private static bool _adEnabled;

        /// <summary>
        /// Creates the popup under the first UIRoot on first access and initializes it once. Later
        /// calls return the same component.
        /// </summary>
        public static PausePop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    _instance = Extension.AddGo(UIRoot.list[0].gameObject, "PausePop", "POP").AddComponent<PausePop>();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

        private static PausePop _instance;

        /// <summary>
        /// Filled from the game page by the replay and menu handlers. They keep their last values,
        /// so when no game page is current, the previous values are used (initially null and zero).
        /// </summary>
        public string CurSceneName;
        public int CurSceneSerial;
        public int CurLevelSerial;

        private ButtonEle btnMusic;
        private ButtonEle btnSound;
        private ButtonEle btnShoot1;
        private ButtonEle btnShoot2;

        /// <summary>
        /// Empty child used only as a tween target, so DOTween can time the ad delay and DOKill can
        /// cancel it.
        /// </summary>
        private GameObject delayGo;

        public override void Initialize()
        {
            base.Initialize();
            Intial();
        }

        /// <summary>
        /// Builds the layout once. The Refresh calls right after wiring the music, sound and shoot
        /// buttons make their sprites match the saved settings at creation. Refreshing music here
        /// also starts the background track if music is enabled.
        /// </summary>
        public void Intial()
        {
            var bg = gameObject.AddUISprite("bg", "Background", "di", 0, new Vector2(0, 0));
            
            var title = bg.AddUISprite("title", "pause", "pause", 1, new Vector2(0, 325), true);

            btnMusic = bg.AddGo("btnMusic", string.Empty).AddComponent<ButtonEle>();
            btnMusic.Initialize(2, new Vector2(72, 189), "pause".SpriteGet("btn_music"), null, null, false);
            btnMusic.OnRelease += OnMusicRelease;
            BtnMusicRefresh();

            btnSound = bg.AddGo("btnSound", string.Empty).AddComponent<ButtonEle>();
            btnSound.Initialize(2, new Vector2(-72, 189), "pause".SpriteGet("btn_sound"), null, null, false);
            btnSound.OnRelease += OnSoundRelease;
            BtnSoundRefresh();

            var title2 = bg.AddUISprite("shootTypeTitle", "pause", "shoot", 1, new Vector2(-238, 102), true);
            // A left pivot makes the title's position set its left edge. The explicit position on
            // the next line replaces the one passed to AddUISprite.
            title2.pivot = UIWidget.Pivot.Left;
            title2.transform.localPosition = new Vector3(-245, 109, 0);
            btnShoot1 = bg.AddGo("btnShoot1", string.Empty).AddComponent<ButtonEle>();
            btnShoot1.Initialize(2, new Vector2(-119, -24), "pause".SpriteGet("btn_shoot1", true), null, null, false);
            // The shoot buttons react on press rather than release, so the mode switches as soon
            // as the button goes down.
            btnShoot1.OnPress += btnShoot1Press;

            btnShoot2 = bg.AddGo("btnShoot2", string.Empty).AddComponent<ButtonEle>();
            btnShoot2.Initialize(2, new Vector2(119, -24), "pause".SpriteGet("btn_shoot2", true), null, null, false);
            btnShoot2.OnPress += btnShoot2Press;
            BtnShootRefresh();

            var btnReplay = bg.AddGo("btnReplay", string.Empty).AddComponent<ButtonEle>();
            btnReplay.Initialize(2, new Vector2(-156, -227), "gameover".SpriteGet("btn_replay"));
            btnReplay.OnRelease += OnReplayRelease;

            var btnMenu = bg.AddGo("btnMenu", string.Empty).AddComponent<ButtonEle>();
            btnMenu.Initialize(2, new Vector2(0, -227), "gameover".SpriteGet("btn_menu"));
            btnMenu.OnRelease += OnMenuBackRelease;

            var btnContinue = bg.AddGo("btnContinue", string.Empty).AddComponent<ButtonEle>();
            btnContinue.Initialize(2, new Vector2(156, -227), "pause".SpriteGet("btn_continue"));
            btnContinue.OnRelease += OnContinueRelease;

            delayGo = gameObject.AddGo("delayGo", string.Empty);
        }

        public override void Show(bool autoClose = true)
        {
            // Arms the ad before the timer starts, so that OnShowAd can act when the tween
            // finishes.
            _adEnabled = true;

            base.Show(autoClose);
            // Disabling the page component and deactivating its object stops its Update and input
            // while the popup is open. Close reverses both.
            if (BaseGamePage.Current != null)
            {
                BaseGamePage.Current.enabled = false;
                BaseGamePage.Current.gameObject.SetActive(false);
            }
            // Resets the timer object so every Show tweens the same 600-to-800 distance. Only the
            // duration, GameRoot.PauseAdDelay, decides when OnShowAd runs.
            delayGo.transform.localPosition = new Vector3(0, 600, 0);
            delayGo.transform.DOLocalMoveY(800, GameRoot.PauseAdDelay).OnComplete(OnShowAd);
        }

        private void OnShowAd()
        {
            if (!_adEnabled)
                return;

            ShowInterstitialAd();
        }

        public override void Close()
        {
            // Cleared before base.Close, and the pending delay tween is killed, so its callback
            // never runs once the popup is gone, even if the popup is shown again before it ends.
            _adEnabled = false;
            delayGo.transform.DOKill();

            base.Close();
            if (BaseGamePage.Current != null)
            {
                BaseGamePage.Current.enabled = true;
                BaseGamePage.Current.gameObject.SetActive(true);
            }
        }

        private void OnBackRelease(GameObject go)
        {
            if (BaseGamePage.Current != null)
            {
                BaseGamePage.Current.gameObject.SetActive(true);
            }
            Close();
        }

        /// <summary>
        /// Flips the saved music flag, resets the button to unit scale and refreshes both the
        /// sprite and playback.
        /// </summary>
        private void OnMusicRelease(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            CommonSetting.Instance.IsMusic = !CommonSetting.Instance.IsMusic;
            BtnMusicRefresh();
        }

        //Music按钮刷新
        private void BtnMusicRefresh()
        {
            // Besides the sprite, applies the setting to the background music. Play is called only
            // if the track is not already playing, so a repeat refresh does not restart it; when
            // music is off, the track is stopped.
            if (CommonSetting.Instance.IsMusic)
            {
                btnMusic.Sprite = "pause".SpriteGet("btn_music");
                if (!GameRoot.Instance.BgMusic.isPlaying)
                {
                    GameRoot.Instance.BgMusic.Play();
                }
            }
            else
            {
                btnMusic.Sprite = "pause".SpriteGet("btn_music_on");
                GameRoot.Instance.BgMusic.Stop();
            }
        }

        /// <summary>
        /// Flips the saved sound flag and refreshes only the sprite. No audio is touched here.
        /// </summary>
        private void OnSoundRelease(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            CommonSetting.Instance.IsSound = !CommonSetting.Instance.IsSound;
            BtnSoundRefresh();
        }

        private void BtnSoundRefresh()
        {
            //Sound按钮刷新
            if (CommonSetting.Instance.IsSound)
            {
                btnSound.Sprite = "pause".SpriteGet("btn_sound");
            }
            else
            {
                btnSound.Sprite = "pause".SpriteGet("btn_sound_on");
            }
        }

        //点击切换成shoot1模式
        private void btnShoot1Press(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            // The game page's shoot button changes only when the mode actually changes: mode 1
            // hides it and mode 2 shows it. Pressing the already selected mode just refreshes the
            // sprites.
            if (CommonSetting.Instance.ShootType != 1)
            {
                CommonSetting.Instance.ShootType = 1;
                if (BaseGamePage.Current != null)
                {
                    BaseGamePage.Current.shootBtnGo.gameObject.SetActive(false);
                }
            }
            BtnShootRefresh();
        }

        //点击切换成shoot2模式
        private void btnShoot2Press(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
            if (CommonSetting.Instance.ShootType != 2)
            {
                CommonSetting.Instance.ShootType = 2;
                if (BaseGamePage.Current != null)
                {
                    BaseGamePage.Current.shootBtnGo.gameObject.SetActive(true);
                }
            }
            BtnShootRefresh();
        }

        private void BtnShootRefresh()
        {
            // Mode 1 highlights the first button. Any other value highlights the second.
            if (CommonSetting.Instance.ShootType == 1)
            {
                btnShoot1.Sprite = "pause".SpriteGet("btn_shoot1_on", true);
                btnShoot2.Sprite = "pause".SpriteGet("btn_shoot2", true);
            }
            else
            {
                btnShoot1.Sprite = "pause".SpriteGet("btn_shoot1", true);
                btnShoot2.Sprite = "pause".SpriteGet("btn_shoot2_on", true);
            }
        }

        /// <summary>
        /// Captures the scene name and serials before hiding the game page, because
        /// ChosePropertyPage.Intial needs them after the page is gone. Close runs before the
        /// property page is shown.
        /// </summary>
        private void OnReplayRelease(GameObject go)
        {
            if (BaseGamePage.Current != null)
            {
                CurSceneName = BaseGamePage.Current.CurSceneData.SceneName;
                CurSceneSerial = BaseGamePage.Current.CurSceneSerial;
                CurLevelSerial = BaseGamePage.Current.CurLevelSerial;

                BaseGamePage.Current.Show(false);
            }
            Close();
            ChosePropertyPage.Instance.Show(true);
            ChosePropertyPage.Instance.Intial(CurSceneName, CurSceneSerial, CurLevelSerial);
        }

        private void OnMenuBackRelease(GameObject go)
        {
            if (BaseGamePage.Current != null)
            {
                CurSceneName = BaseGamePage.Current.CurSceneData.SceneName;
                CurSceneSerial = BaseGamePage.Current.CurSceneSerial;
                CurLevelSerial = BaseGamePage.Current.CurLevelSerial;

                BaseGamePage.Current.Show(false);
            }

            // Chooses the menu by scene name: the playing scene goes home, any of the first five
            // classic scene names opens the classic level list at CurSceneSerial, and the save
            // scene opens the save level list. Any other name opens no page and only closes the
            // popup. ClassicGameConfig.SceneName needs at least five entries for the index checks.
            if (CurSceneName == PlayingData.SceneName)
            {
                HomePage.Instance.Show(true);
            }
            else if (CurSceneName == ClassicGameConfig.SceneName[0] || CurSceneName == ClassicGameConfig.SceneName[1] || CurSceneName == ClassicGameConfig.SceneName[2] || CurSceneName == ClassicGameConfig.SceneName[3] || CurSceneName == ClassicGameConfig.SceneName[4])
            {
                ChooseClassicLevelPage.Instance.Show(true);
                ChooseClassicLevelPage.Instance.Intial(CurSceneSerial);
            }
            else if (CurSceneName == SaveGameConfig.SceneName)
            {
                ChooseSaveLevelPage.Instance.Show(true);
            }
            Close();
        }

        private void OnContinueRelease(GameObject go)
        {
            if (BaseGamePage.Current != null)
            {
                BaseGamePage.Current.gameObject.SetActive(true);
            }
            Close();
        }

        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Counts a pause only after at least three launches and shows an ad on every
        /// PauseAdInterval-th counted pause. For example, with an interval of 3, counts 3, 6 and 9
        /// show ads and the rest do not. The interval must be nonzero, or the modulo throws
        /// DivideByZeroException.
        /// </summary>
        private void ShowInterstitialAd()
        {
            if (CommonSetting.Instance.LaunchCount >= 3)
            {
                _popupCount++;
                if (_popupCount % GameRoot.PauseAdInterval == 0)
                {
                    AdHub.ShowInterstitial();
                }
            }
        }
    }
}
