/*
 * Builds and drives a singleton holiday gift popup. On first access, Instance creates it under the
 * first UIRoot and lays out a dimmed mask, a panel, a close button, a title, a message, a coin
 * amount and a Get Gift button. Both buttons lead to Close, which marks the gift as taken in
 * CommonSetting, adds 100 coins to PlayerData, saves, and runs CoinRefreshAction. Close then
 * clears every callback field, so callers must assign them again before the next Show.
 */
using System;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsChristmasPop : Pop
    {
        /// <summary>
        /// Cached singleton, filled by Instance on first access and returned on later calls.
        /// </summary>
        private static TipsChristmasPop _instance;
        private GameObject Container;

        public UILabel titleLabel;
        public UILabel contentLabel;
        public UILabel contentCoinsLabel;
        public Element.ButtonEle btnConfirm;
        public UILabel btnConfirmLabel;

        #region Action字段

        /// <summary>
        /// Invoked by Close after the coins are added and saved, so a caller can redraw its coin
        /// display with the new total.
        /// </summary>
        public Action CoinRefreshAction;
        public Action ShowAction;
        public Action CloseAction;
        public Action ConfirmAction;

        #endregion

        /// <summary>
        /// Creates the pop lazily as a "POP" child of UIRoot.list[0] and runs Initialize once, so
        /// at least one UIRoot must exist when it is first read.
        /// </summary>
        public static TipsChristmasPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("TipsChristmasPop", "POP").AddComponent<TipsChristmasPop>();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            Intial();
        }

        /// <summary>
        /// Builds the widget tree under Container and is called from Initialize after
        /// base.Initialize.
        /// </summary>
        public void Intial()
        {
            Container = gameObject.AddGo("Container", String.Empty);

            // Full-screen mask sized to the root's manual width and height and tinted black at
            // half alpha behind the panel.
            var bgMask = Container.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0, 0), new Vector4(2, 2, 2, 2),
                new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            bgMask.color = new Color(0, 0, 0, 0.5f);
            // The click trigger's delegate is empty, so tapping the mask does nothing and the pop
            // stays open.
            bgMask.AddClickTrigger(new EventDelegate()
            {
            });

            var bg = Container.AddUISprite("bg", "TRoot", "common_bg", 0, new Vector2(0, 0), new Vector4(31, 31, 31, 31), new Vector2(440, 258));

            // Close button group near the panel's top-right corner at 80% scale; its release ends
            // in Close, the same as the confirm button.
            GameObject Close = bg.gameObject.AddGo("Close", String.Empty);
            Close.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            Close.transform.localPosition = new Vector3(209, 116, 1);
            var btnClose = Close.AddGo("btnClose", String.Empty).AddComponent<Element.ButtonEle>();
            btnClose.Initialize(2, new Vector2(0, 0), Util.Res.SpriteGet("TRoot", "btn_cancel"));
            btnClose.OnRelease += OnBtnCloseRelease;

            titleLabel = bg.gameObject.AddTTLabel("titleLabel", Util.Res.Arial, 30, new Vector2(0, 84));
            titleLabel.fontStyle = FontStyle.Bold;
            titleLabel.pivot = UIWidget.Pivot.Center;
            titleLabel.color = new Color(1f, 1f, 1f);
            titleLabel.spacingX = 2;
            titleLabel.spacingY = 4;
            titleLabel.text = "Merry Christmas!";

            contentLabel = bg.gameObject.AddTTLabel("contentLabel", Util.Res.Arial, 21, new Vector2(-199, 32));
            contentLabel.fontStyle = FontStyle.Bold;
            contentLabel.pivot = UIWidget.Pivot.Left;
            contentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            contentLabel.width = 416;
            contentLabel.color = new Color(1f, 1f, 1f);
            contentLabel.spacingX = 2;
            contentLabel.spacingY = 3;
            contentLabel.text = "Rudolph the Red-Nosed Reindeer bring Santa Claus's gift.";

            contentCoinsLabel = bg.gameObject.AddTTLabel("contentCoinsLabel", Util.Res.Arial, 40, new Vector2(0, -18));
            contentCoinsLabel.fontStyle = FontStyle.Bold;
            contentCoinsLabel.pivot = UIWidget.Pivot.Center;
            contentCoinsLabel.width = 400;
            contentCoinsLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            contentCoinsLabel.color = new Color(1f, 1f, 1f);
            // NGUI colour markup: the bracketed hex starts a colour and [-] ends it. The amount is
            // fixed text and is not read from the 100 coins added in Close.
            contentCoinsLabel.text = "[fef017]100 Coins [-]";
            contentCoinsLabel.transform.localPosition = new Vector3(0, -18, 0);

            btnConfirm = bg.gameObject.AddGo("btnBuyMore", String.Empty).AddComponent<Element.ButtonEle>();
            btnConfirm.Initialize(2, new Vector2(0, -75.8f), Util.Res.SpriteGet("DailyBonus", "btn_get"));
            btnConfirm.OnRelease += OnComfirmRelease;


            // The label is parented to the button's back sprite, so it moves and scales with the
            // button image.
            btnConfirmLabel = btnConfirm._backSprite.gameObject.AddTTLabel("btnConfirmLabel", Util.Res.Arial, 30, new Vector2(0, -2));
            btnConfirmLabel.fontStyle = FontStyle.Bold;
            btnConfirmLabel.pivot = UIWidget.Pivot.Center;
            btnConfirmLabel.color = new Color(1f, 1f, 1f);
            btnConfirmLabel.spacingX = 2;
            btnConfirmLabel.spacingY = 4;
            btnConfirmLabel.text = "Get Gift";
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);

            // Raised after base.Show, so the +2 applies on top of whatever render queue and depth
            // base.Show leaves on Panel.
            Panel.startingRenderQueue += 2;
            Panel.depth += 2;
        }

        public override void Close()
        {
            base.Close();

            // Runs on every Close, from either button, so both paths mark the gift taken and grant
            // the coins. For example, 250 coins become 350 before Save.
            Data.CommonSetting.Instance.IsChristmasGet = true;
            Data.PlayerData.Instance.Coins = Data.PlayerData.Instance.Coins + 100;
            Data.PlayerData.Instance.Save();

            if (CoinRefreshAction != null)
            {
                CoinRefreshAction();
            }

            // Clearing the callbacks means a later Show without fresh assignments runs none of the
            // previous caller's code.
            CoinRefreshAction = null;
            ShowAction = null;
            CloseAction = null;
            ConfirmAction = null;
        }

        void OnBtnCloseRelease(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// Confirm behaves exactly like the close button; the grant itself happens in Close.
        /// </summary>
        void OnComfirmRelease(GameObject go)
        {
            Close();
        }


        protected override void Update()
        {
            base.Update();
        }
    }
}
