/*
 * Builds and runs the game's home screen: a lazily created singleton page that lays out the mode
 * buttons, the Facebook login button and a row of shortcut buttons, each wired to open another
 * page or popup. Showing the page switches the background music to the main clip and may open the
 * daily login bonus popup. Update drives FacebookRefresh every frame, which hides or shows the
 * login button from the social login state and moves the two mode buttons to match. Pressing a
 * mode button plays a particle burst at the button, and the next page opens only when that burst
 * finishes. Other handlers show offline tips, start a purchase restore, or open a prefilled
 * support mail.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Element;
using Soomla.Store;

namespace Assets.Scripts.Component.Page{
	public class HomePage:PageBase{
        /// <summary>
        /// Created on first access to Instance; stays the same object afterwards.
        /// </summary>
        private static HomePage _instance;
        public static HomePage Instance
        {
            get
            {
                if (_instance != null) return _instance;
                // The page is added as a child of the first UIRoot under the "UI" layer, and
                // Initialize runs once here, so callers never call it themselves.
                _instance = UIRoot.list[0].gameObject.AddGo("HomePage", "UI").AddComponent<HomePage>();
                _instance.Initialize();
                return _instance;
            }
        }
        private UI2DSprite bg;
        /// <summary>
        /// Resting position of the puzzle button used when the Facebook button is hidden; the
        /// position passed to Initialize is replaced by FacebookRefresh on the first frame.
        /// </summary>
        private Vector3 btnPuzzlePosition;
        private ButtonEle btnPuzzle;
        /// <summary>
        /// Resting position of the endless button when the Facebook button is hidden.
        /// </summary>
        private Vector3 btnEndlessPosition;
        private ButtonEle btnEndless;
        private Vector3 btnFacebookPosition;
        private ButtonEle btnFacebook;
        private ButtonEle btnMore;
        private ButtonEle btnMail;
        public override void Initialize ()
		{
            base.Initialize();
            // Every other element is parented to this background sprite, so moving or hiding bg
            // carries them all.
            bg = gameObject.AddUISprite("bg", "Background", "homepage", 0, new Vector2(0, 0), true);
            PaoPaoEle paoPao = bg.gameObject.AddGo("PaoPao").AddComponent<PaoPaoEle>();
            paoPao.Initialize();
            btnPuzzlePosition = new Vector3(0, -54.5f);
            btnPuzzle = bg.gameObject.AddGo("btnPuzzle").AddComponent<ButtonEle>();
            btnPuzzle.Initialize(2, new Vector3(0,-56,0), Res.SpriteGet("homepage", "btn_puzzle"), null, "modeclick");
            btnPuzzle.OnRelease += OnPuzzleRelease;
            btnEndlessPosition = new Vector3(0, -167.1f);
            btnEndless = bg.gameObject.AddGo("btnEndless").AddComponent<ButtonEle>();
            btnEndless.Initialize(2, new Vector3(0, -129, 0), Res.SpriteGet("homepage", "btn_endless"), null, "modeclick");
            btnEndless.OnRelease += OnEndlessRelease;
            btnFacebookPosition = new Vector3(0, -199.8f);
            btnFacebook = bg.gameObject.AddGo("btnFacebook").AddComponent<ButtonEle>();
            btnFacebook.Initialize(2, new Vector3(0, -204, 0), Res.SpriteGet("homepage", "btn_fblogin"), Res.SpriteGet("homepage", "btn_fblogin_on"));
            btnFacebook.transform.localScale = new Vector3(1, 1, 1);
            btnFacebook.OnRelease += OnFacebookRelease;
            // The login button starts visible only if no Facebook login was stored;
            // FacebookRefresh then keeps it in step with the live login state.
            if (!CommonSetting.Instance.IsFacebookLogined) btnFacebook.gameObject.SetActive(true);
            else btnFacebook.gameObject.SetActive(false);
            ButtonEle btnShop = bg.gameObject.AddGo("btnShop").AddComponent<ButtonEle>();
            btnShop.Initialize(2, new Vector2(-171, -288), Res.SpriteGet("homepage", "btn_shop"), Res.SpriteGet("homepage", "btn_shop_on"));
            btnShop.OnRelease += OnShopRelease;
            ButtonEle btnRole = bg.gameObject.AddGo("btnRole").AddComponent<ButtonEle>();
            btnRole.Initialize(2, new Vector2(-58, -288), Res.SpriteGet("homepage", "btn_role"), Res.SpriteGet("homepage", "btn_role_on"));
            btnRole.OnRelease += OnRoleRelease;
            NewEle btnRoleEle = btnRole.gameObject.AddComponent<NewEle>();
            // Places the "new" marker at an offset from the role button's centre and turns it on
            // at every start.
            btnRoleEle.Initialize(new Vector3(22, 20,0));
            btnRoleEle.IsNew=true;
            ButtonEle btnSetting = bg.gameObject.AddGo("btnSetting").AddComponent<ButtonEle>();
            btnSetting.Initialize(2, new Vector2(58, -288), Res.SpriteGet("homepage", "btn_setting"), Res.SpriteGet("homepage", "btn_setting_on"));
            btnSetting.OnRelease += OnSettingRelease;
            ButtonEle btnScoreloop = bg.gameObject.AddGo("btnScoreloop").AddComponent<ButtonEle>();
            btnScoreloop.Initialize(2, new Vector2(171, -288), Res.SpriteGet("homepage", "btn_scoreloop"), Res.SpriteGet("homepage", "btn_scoreloop_on"));
            btnScoreloop.OnRelease += OnScoreloopRelease;
            ButtonEle btnRate = bg.gameObject.AddGo("btnRate").AddComponent<ButtonEle>();
            btnRate.Initialize(2, new Vector2(-180, -148), Res.SpriteGet("homepage", "btn_rate",true), Res.SpriteGet("homepage", "btn_rate_on",true));
            btnRate.OnRelease += OnRateRelease;
            ButtonEle btnFreeGame = bg.gameObject.AddGo("btnFreeGame").AddComponent<ButtonEle>();
            // Unlike the other buttons, this one is built with 102 as its first argument and only
            // one sprite.
            btnFreeGame.Initialize(102, new Vector2(171.8f, -70.6f), Res.SpriteGet("homepage", "btn_freegames",false));
            btnFreeGame.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            btnFreeGame.OnRelease += OnFreeGameRelease;
            // The banner ad is requested once, when the page is built, not on every Show.
            AdHub.ShowBanner();
		}
        public override void Show(bool dispaly)
        {
            
            base.Show(dispaly);
            
            if (dispaly)
            {
                // Restarts the music only when it is enabled and another clip is loaded, so
                // returning from a sub page does not restart a main tune that is already playing.
                if (CommonSetting.Instance.IsMusic && GameRoot.Instance.BgMusic.clip != GameRoot.Instance.BgClipMain)
                {
                    GameRoot.Instance.BgMusic.clip = GameRoot.Instance.BgClipMain;
                    GameRoot.Instance.BgMusic.loop = true;
                    GameRoot.Instance.BgMusic.Play();
                }

                // The bonus popup is offered only when no other popup is open; a day of 0 or above
                // 7 shows nothing, so day 3 shows the day-3 bonus and day 8 does not.
                if (GameRoot.Instance.CurPop == null)
                {
                    int day = LoginData.Instance.GetLoginBonusDay();
                    if (day >= 1 && day <= 7)
                    {
                        BonusPop.Instance.Intial(day);
                        BonusPop.Instance.Show(true);
                    }
                }
            }
            else
            {
            }
        }

        public void ChristmasGet()
        {
        }
        
        private void OnPuzzleRelease(GameObject go)
        {
            // A fresh particle container is created under bg for each press and placed on the
            // button.
            ParticleEleContainer particleEleContainer =bg.gameObject.AddGo("ParticleEleContainer").AddComponent<ParticleEleContainer>();
            particleEleContainer.gameObject.transform.localPosition = btnPuzzle.transform.localPosition;
            particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["Btn"]);
            particleEleContainer.AddParticles(new Vector3(0, 0));
            // The next page opens only from this callback, after the burst ends.
            particleEleContainer.CompleteAction = OnPuzzleAction;
            // Scale zero hides the button while the burst plays without deactivating it;
            // OnPuzzleAction restores scale 1.
            btnPuzzle.gameObject.transform.localScale = new Vector3(0, 0, 0);
        }
        private void OnPuzzleAction()
        {
            btnPuzzle.transform.localScale = new Vector3(1, 1, 1);
            btnPuzzle.gameObject.SetActive(true);
            ChooseScenePage.Instance.Show(true);
        }
        private void OnEndlessRelease(GameObject go)
        {
            ParticleEleContainer particleEleContainer = bg.gameObject.AddGo("ParticleEleContainer").AddComponent<ParticleEleContainer>();
            particleEleContainer.gameObject.transform.localPosition = btnEndless.transform.localPosition;
            particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["Btn"]);
            particleEleContainer.AddParticles(new Vector3(0, 0));
            particleEleContainer.CompleteAction = OnEndlessAction;
            btnEndless.transform.localScale = new Vector3(0, 0, 0);
        }
        private void OnEndlessAction()
        {
            btnEndless.transform.localScale = new Vector3(1, 1, 1);
            btnEndless.gameObject.SetActive(true);
            // The page is shown first and then given the current scene name with -1 for both
            // remaining arguments.
            ChosePropertyPage.Instance.Show(true);
            ChosePropertyPage.Instance.Intial(PlayingData.SceneName, -1, -1);
        }
        private void OnFacebookRelease(GameObject go)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Show(false) is called before the labels are filled in; the confirm callback does
                // nothing, so closing only dismisses the tip.
                TipsPop.Instance.Show(false);
                TipsPop.Instance.titleLabel.text = "Unable to connect :-/";
                TipsPop.Instance.contentLabel.text = "Your device isn't connecting to network.";
                TipsPop.Instance.btnConfirmLabel.text = "Close";

                TipsPop.Instance.ConfirmAction = OnFacebookBadNetworkConfirm;

            }
            else
            {
                // Disabling the button blocks repeated presses during login; FacebookRefresh
                // re-enables it once IsSocialLogging turns false.
                btnFacebook.enabled = false;
                Social.Login(Soomla.Profile.Provider.FACEBOOK.ToString());
            }
           
        }
        private void OnFacebookBadNetworkConfirm()
        {
        }

        /// <summary>
        /// Seconds of frame time to wait before a logged-out state may show the login button; only
        /// counts down, never reset.
        /// </summary>
        private float FacebookRefreshDelay = 4f;
        public void FacebookRefresh()
        {
            // With about 60 frames per second each frame subtracts about 0.0167, so the delay runs
            // out after about 240 frames.
            if (FacebookRefreshDelay > 0)
                FacebookRefreshDelay -= Time.deltaTime;

            if (Social.IsSocialLogon)
            {
                // A live social login is copied into the stored setting so the next start builds
                // the page with the button hidden.
                if (!CommonSetting.Instance.IsFacebookLogined)
                    CommonSetting.Instance.IsFacebookLogined = true;
                btnFacebook.gameObject.SetActive(false);

                
            }
            else
            {
                // During the first 4 seconds the button is left as it is, so a session that is
                // still restoring does not flash the button on.
                if (FacebookRefreshDelay <= 0)
                    btnFacebook.gameObject.SetActive(true);
                btnFacebook.enabled = !Social.IsSocialLogging;

                
            }

            // Two layouts: with the button hidden the mode buttons use the saved positions, with
            // it shown they move up (-31 and -120.7) to make room at -199.8.
            if (!btnFacebook.gameObject.gameObject.activeSelf)
            {
                btnPuzzle.transform.localPosition = btnPuzzlePosition;
                btnEndless.transform.localPosition = btnEndlessPosition;
            }
            else
            {
                btnPuzzle.transform.localPosition = new Vector3(0, -31, 0);
                btnEndless.transform.localPosition = new Vector3(0, -120.7f, 0);
                btnFacebook.transform.localPosition = new Vector3(0, -199.8f, 0);
            }
        }
        private void OnShopRelease(GameObject go)
        {
            StorePop.Instance.Show(true);
        }
        private void OnRoleRelease(GameObject go)
        {
            RoleBatteryPop.Instance.Show(true);
        }
        private void OnSettingRelease(GameObject go)
        {
            SettingPage.Instance.Show(true);
        }
        private void OnScoreloopRelease(GameObject go)
        {
            LeaderboardPop.Instance.Show(true);
        }
        private void OnRateRelease(GameObject go)
        {
            RatePop.Instance.Show(true);
        }
        private void OnMoreRelease(GameObject go)
        {
            // Shrinks the pressed button to 0.8 before opening the external page in the browser.
            go.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            Application.OpenURL("http://www.studio.example/moregames/index.html");
        }
        private void OnMailRelease(GameObject go)
        {
            // The subject holds the OS name and device identifier with spaces turned into dots, an
            // empty third field and a fixed version string, so support mail can be matched to a
            // device.
            string strSupportEmail = string.Format("Bubble.King.{0}.support:{1}-{2}-{3}", SystemInfo.operatingSystem.Replace(" ", "."), SystemInfo.deviceUniqueIdentifier.Replace(" ", "."), "", "1.0.0.0");
            Application.OpenURL(string.Format("mailto:support@studio.example?subject={0}&body={1}", strSupportEmail, ""));
        }
        public void OnGetRelease(GameObject go)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                TipsPop.Instance.Show(false);
                TipsPop.Instance.titleLabel.text = "Unable to connect :-/";
                TipsPop.Instance.contentLabel.text = "Your device isn't connecting to network.";
                TipsPop.Instance.btnConfirmLabel.text = "Close";
                // Each call adds 20 to the popup panel's render queue and depth to draw it above
                // the current content; the values grow with every call.
                TipsPop.Instance.Panel.startingRenderQueue += 20;
                TipsPop.Instance.Panel.depth += 20;
                TipsPop.Instance.ConfirmAction = OnBadNetworkConfirm;
            }
            else
            {
                TipsPop.Instance.Show(false);
                TipsPop.Instance.titleLabel.text = string.Empty;
                // Online, the tip offers a Restore button whose confirm runs RestoreTransactions.
                TipsPop.Instance.contentLabel.text = "If you have purchased the item, click the button to get it right now.\r\n（Unlock scenes/Heroes/Turrets）\r\n";
                TipsPop.Instance.btnConfirmLabel.text = "Restore";
                TipsPop.Instance.Panel.startingRenderQueue += 20;
                TipsPop.Instance.Panel.depth += 20;
                TipsPop.Instance.ConfirmAction = RestoreTransactions;
            }
        }
        public void OnBadNetworkConfirm()
        {
        }
        public void RestoreTransactions()
        {
            SoomlaStore.RestoreTransactions();
            // Completion is reported through the static action on StoreEventHandler, which then
            // calls RestoreTransactionsFinished.
            StoreEventHandler.OnRestoreTransactionsFinishedAction = RestoreTransactionsFinished;
        }

        public void RestoreTransactionsFinished()
        {
            TipsPop.Instance.Show(false);
            TipsPop.Instance.titleLabel.text = "Restore Sucessful.";
            // Without content text the title is moved to y 34 to sit in the middle of the popup.
            TipsPop.Instance.titleLabel.transform.localPosition = new Vector3(0, 34, 0);
            TipsPop.Instance.contentLabel.text = string.Empty;
            TipsPop.Instance.btnConfirmLabel.text = "Comfirm";
            TipsPop.Instance.Panel.startingRenderQueue += 20;
            TipsPop.Instance.Panel.depth += 20;
            // Clears the other callbacks left on the shared popup by earlier uses so only the
            // confirm action stays wired.
            TipsPop.Instance.CoinRefreshAction = null;
            TipsPop.Instance.ShowAction = null;
            TipsPop.Instance.CloseAction = null;
            TipsPop.Instance.ConfirmAction = RestoreTransactionsFinishedConfirm;
        }
        public void RestoreTransactionsFinishedConfirm()
        {
        }

        private void OnFreeGameRelease(GameObject go)
        {
            WebViewPop.Instance.Show(true);
        }


        private void OnBackRelease(GameObject go)
        {
            // Opens the quit popup only while the UI layer is the active one.
            if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                QuitPop.Instance.Show(true);
            }
        }
        
        protected override void Update () {
            base.Update();
            // Runs every frame so the Facebook button and mode button layout follow the login
            // state without events.
            FacebookRefresh();
            if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                QuitPop.Instance.Show(true);
            }
        }
    }
}
