/*
 * Shows a Facebook login popup whose description image depends on whether the login reward was
 * already granted. Instance creates it once, and Initialize builds the mask, background,
 * description and the close and login buttons. ShowForLeaderboard marks the popup so that closing
 * it reopens LeaderboardPop. Login closes the popup before starting Facebook login through
 * Social.Login.
 */
namespace Assets.Scripts.Component.Popup
{
    using Assets.Scripts.Component.Element;
    using Assets.Scripts.Component.Page;
    using Assets.Scripts.Data;
    using Assets.Scripts.Util;
    using UnityEngine;

    public class FacebookPop : Pop
    {
        private ButtonEle btnClose;
        private ButtonEle btnLogin;
        private static FacebookPop _instance;
        private UI2DSprite bg;
        private UI2DSprite des;
        /// <summary>
        /// Set only by ShowForLeaderboard and cleared by every Show. Close reads it to decide
        /// whether to reopen the leaderboard.
        /// </summary>
        private bool _forLeaderboard;

        public FacebookPop()
        {
        }

        public static FacebookPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = Extension.AddGo(UIRoot.list[0].gameObject, "FacebookPop", "POP").AddComponent<FacebookPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Close()
        {
            base.Close();
            if (this._forLeaderboard)
            {
                LeaderboardPop.Instance.Show(true);
            }
        }

        public void Intial()
        {
            UI2DSprite maskSprite = Extension.AddUISprite(base.gameObject, "bgMask", "TRoot", "white10_10", 0, Vector2.zero, new Vector4(2f, 2f, 2f, 2f), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
            maskSprite.color = new Color(0f, 0f, 0f, 0.7f);
            Extension.AddClickTrigger<UI2DSprite>(maskSprite, new EventDelegate());
            this.bg = Extension.AddUISprite(base.gameObject, "bg", "TRoot", "bg_fb", 1, new Vector2(0f, 41f), false);
            this.des = Extension.AddUISprite(base.gameObject, "des", "TRoot", "fb_logincoin", 1, new Vector2(100f, 0f), false);
            this.btnClose = Extension.AddGo(this.bg.gameObject, "btnClose", string.Empty).AddComponent<ButtonEle>();
            this.btnClose.Initialize(2, new Vector2(152f, 182f), Res.SpriteGet("TRoot", "btn_fbclose", false), null, null, true);
            this.btnClose.OnRelease += this.OnCancelRelease;
            this.btnLogin = Extension.AddGo(this.bg.gameObject, "btnLogin", string.Empty).AddComponent<ButtonEle>();
            this.btnLogin.Initialize(2, new Vector2(-1f, -143f), Res.SpriteGet("TRoot", "btn_fblogin", false), null, null, true);
            this.btnLogin.OnRelease += this.OnFacebookLoginRelease;
        }

        public override void Initialize()
        {
            base.Initialize();
            this.Intial();
        }

        /// <summary>
        /// Show runs first because it clears _forLeaderboard. Setting the flag afterwards keeps it
        /// for the next Close.
        /// </summary>
        public void ShowForLeaderboard()
        {
            this.Show(false);
            this._forLeaderboard = true;
        }

        private void OnCancelRelease()
        {
            this.Close();
        }

        /// <summary>
        /// Button handler; it forwards to the parameterless overload.
        /// </summary>
        private void OnCancelRelease(GameObject go)
        {
            this.OnCancelRelease();
        }

        /// <summary>
        /// Closing first means a leaderboard-bound popup reopens LeaderboardPop before login
        /// starts. The provider is passed as its name string.
        /// </summary>
        private void OnFacebookLoginRelease(GameObject go)
        {
            this.Close();
            global::Social.Login(Soomla.Profile.Provider.FACEBOOK.ToString());
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            // Each Show adds 20 to the panel's starting render queue and depth, so repeated shows
            // keep raising both.
            this.Panel.startingRenderQueue += 20;
            this.Panel.depth += 20;
            this._forLeaderboard = false;
            // Once the login reward is granted, the rank image replaces the coin-reward image,
            // with a slightly different vertical offset.
            if (PlayerData.Instance.SocialLoginRewarded)
            {
                this.des.sprite2D = Res.SpriteGet("TRoot", "fb_loginrank", false);
                this.des.transform.localPosition = new Vector3(-1f, -13f);
            }
            else
            {
                this.des.sprite2D = Res.SpriteGet("TRoot", "fb_logincoin", false);
                this.des.transform.localPosition = new Vector3(-1f, -16f);
            }
        }
    }
}
