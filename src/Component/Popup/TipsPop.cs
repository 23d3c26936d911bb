/*
 * A reusable coin-shortage dialog held as a lazily built singleton. Callers set the Action fields
 * before Show, and both Close and the confirm path null them, so callbacks from one use do not
 * carry into the next. Show restores the default texts and then runs ShowAction, so a caller can
 * replace them. Confirm runs ConfirmAction if one is set; otherwise it opens the store and hands
 * the close and balance callbacks over to it.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Util;
using System;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsPop : Pop
    {
        private static TipsPop _instance;

        private GameObject Container;
        public UILabel titleLabel;
        public UILabel contentLabel;
        public ButtonEle btnConfirm;
        public UILabel btnConfirmLabel;
        /// <summary>
        /// One-shot callbacks: Close and OnComfirmRelease reset all four to null.
        /// </summary>
        public Action CoinRefreshAction;
        public Action ShowAction;
        public Action CloseAction;
        public Action ConfirmAction;
        public TipsPop()
        {

        }

        public static TipsPop Instance
        {
            get
            {
                if (_instance != null) { return _instance; }
                _instance = UIRoot.list[0].gameObject.AddGo("TipsPop", "POP").AddComponent<TipsPop>();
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
            Container = gameObject.AddGo("Container");

            UI2DSprite bgMask = Container.AddUISprite("bgMask", "TRoot", "white10_10", 0, Vector2.zero, new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
            bgMask.color = new Color(0, 0, 0, 0.5f);
            bgMask.AddClickTrigger(new EventDelegate());
            UI2DSprite bg = Container.AddUISprite("bg", "TRoot", "common_bg", 0, Vector2.zero, new Vector4(31, 31, 31, 31), new Vector2(440, 258), false);

            GameObject Close = bg.gameObject.AddGo("Close");
            Close.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            Close.transform.localPosition = new Vector3(209, 116, 1);

            ButtonEle btnClose = Close.AddGo("btnClose").AddComponent<ButtonEle>();
            btnClose.Initialize(2, Vector2.zero, Res.SpriteGet("TRoot", "btn_cancel"), null, null, true);
            btnClose.OnRelease += OnBtnCloseRelease;

            titleLabel = bg.gameObject.AddTTLabel("titleLabel", Res.Arial, 30, new Vector2(0, 72), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            titleLabel.fontStyle = FontStyle.Bold;
            titleLabel.pivot = UIWidget.Pivot.Center;
            titleLabel.color = new Color(1, 1, 1);
            titleLabel.spacingX = 2;
            titleLabel.spacingY = 4;
            titleLabel.text = Res.WordsGet("words_2", "Tips_Coin");

            contentLabel = bg.gameObject.AddTTLabel("contentLabel", Res.Arial, 21, new Vector2(-199, 10), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            contentLabel.fontStyle = FontStyle.Bold;
            contentLabel.pivot = UIWidget.Pivot.Left;
            // Width is fixed at 416 with ResizeHeight, so long messages wrap and grow downward
            // instead of widening.
            contentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            contentLabel.width = 416;
            contentLabel.color = new Color(1, 1, 1);
            contentLabel.spacingX = 2;
            contentLabel.spacingY = 3;
            contentLabel.text = Res.WordsGet("words_2", "Tips_NotEnough");

            btnConfirm = bg.gameObject.AddGo("btnBuyMore").AddComponent<ButtonEle>();
            btnConfirm.Initialize(2, new Vector2(0, -70.6f), Res.SpriteGet("TRoot", "btn_buy"), null, null, true);
            btnConfirm.OnRelease += OnComfirmRelease;

            // Parented to the button's back sprite so the caption moves with the button.
            btnConfirmLabel = btnConfirm._backSprite.gameObject.AddTTLabel("btnBuyMoreLabel", Res.Arial, 30, new Vector2(0, -2), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            btnConfirmLabel.fontStyle = FontStyle.Bold;
            btnConfirmLabel.pivot = UIWidget.Pivot.Center;
            btnConfirmLabel.color = new Color(1, 1, 1);
            btnConfirmLabel.spacingX = 2;
            btnConfirmLabel.spacingY = 4;
            btnConfirmLabel.text = Res.WordsGet("words_2", "Button_BuyMore");

    
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            // Raises this panel two steps in render queue and depth after base.Show, so it is
            // drawn above panels at the base values.
            Panel.startingRenderQueue += 2;
            Panel.depth += 2;
            // Texts and the title position are reset on every Show because a previous caller's
            // ShowAction may have changed them.
            titleLabel.text = Res.WordsGet("words_2", "Tips_Coin");
            titleLabel.transform.localPosition = new Vector3(0, 72, 0);
            contentLabel.text = Res.WordsGet("words_2", "Tips_NotEnough");
            btnConfirmLabel.text = Res.WordsGet("words_2", "Button_BuyMore");

            // Runs after the defaults are set, so any texts a caller sets here replace them.
            if (ShowAction != null)
                ShowAction();
        }

        public override void Close()
        {
            base.Close();

            // CloseAction fires before the clearing below, so any callbacks it assigns to this
            // dialog are wiped straight away.
            if (CloseAction != null)
                CloseAction();

            CoinRefreshAction = null;
            ShowAction = null;
            CloseAction = null;
            ConfirmAction = null;

        }

        private void OnBtnCloseRelease(GameObject go)
        {
            Close();
        }

        private void OnComfirmRelease(GameObject go)
        {
            // Calls base.Close directly, so the override's CloseAction does not fire here.
            // Callbacks are copied to locals and cleared first, so a confirm handler that reopens
            // this dialog with new callbacks keeps them.
            base.Close();
            Action confirm = ConfirmAction;
            Action close = CloseAction;
            Action refresh = CoinRefreshAction;
            CoinRefreshAction = null;
            ShowAction = null;
            CloseAction = null;
            ConfirmAction = null;
            if (confirm != null)
                confirm();
            else
            {
                // With no ConfirmAction the store opens instead and inherits the close and balance
                // callbacks. The caller's close callback therefore fires when the store closes,
                // not now.
                StorePop.Instance.Show(false);
                StorePop.Instance.CloseAction = close;
                StorePop.Instance.BalanceChangedAction = refresh;
            }
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
