/*
 * A confirmation popup for spending coins to unlock one of six prop slots, built once and reused.
 * Instance creates it lazily under the first UIRoot and builds the UI. Callers then call Intial
 * with a slot index to set the price and the shown coin count before Show. On unlock, CoinNow is
 * compared with CoinCost: if there are enough coins, UnlockAction runs and the popup closes;
 * otherwise TipsPop opens. Both TipsPop and StorePop get CoinRefresh as their callback to redraw
 * the balance.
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

    public class TipsUnLockPropSlotPop : Pop
    {
        /// <summary>
        /// Shared instance, null until Instance is first read; after that every caller gets the
        /// same popup and its leftover state.
        /// </summary>
        private static TipsUnLockPropSlotPop _instance;
        private UILabel coinLabel;
        private GameObject coinAddGo;
        public int CoinCost;
        /// <summary>
        /// Set by Intial from ChosePropertyPage; if that page has no instance, the value from the
        /// previous call stays.
        /// </summary>
        public int CoinNow;
        private GameObject Container;
        public int SlotIndex;
        /// <summary>
        /// Set by the caller and run only on a successful unlock; a null value is skipped.
        /// </summary>
        public Action UnlockAction;
        private UILabel contentLabel;
        private GameObject BuyMoreContainer;
        
        public static TipsUnLockPropSlotPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("TipsUnLockPropSlotPop", "POP").AddComponent<TipsUnLockPropSlotPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            this.Container = base.gameObject.AddGo("Container", string.Empty);
            this.IntialBuyMore();
        }

        public void IntialBuyMore()
        {
            this.BuyMoreContainer = this.Container.AddGo("BuyMore", string.Empty);
            // A full-screen mask sized to the root's manual width and height, tinted black at half
            // alpha. Its empty click handler means taps on the mask run no action.
            UI2DSprite bgMask = this.BuyMoreContainer.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0f, 0f), new Vector4(2f, 2f, 2f, 2f), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
            bgMask.color = new Color(0f, 0f, 0f, 0.5f);
            bgMask.AddClickTrigger<UI2DSprite>(new EventDelegate());
            // The panel is parented to Container rather than BuyMoreContainer, so it sits beside
            // the mask, not inside it.
            UI2DSprite bg = this.Container.AddUISprite("bg", "TRoot", "common_bg", 0, Vector2.zero, new Vector4(31f, 31f, 31f, 31f), new Vector2(440f, 258f), false);
            this.contentLabel = bg.gameObject.AddTTLabel("contentLabel", Res.Arial, 21f, new Vector2(152.8f, 66.8f), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            this.contentLabel.fontStyle = FontStyle.Bold;
            this.contentLabel.pivot = UIWidget.Pivot.Left;
            this.contentLabel.color = new Color(1f, 1f, 1f);
            this.contentLabel.spacingX = 2;
            this.contentLabel.spacingY = 3;
            this.contentLabel.transform.localPosition = new Vector3(-153f, 66.8f);
            this.contentLabel.text = string.Empty;
            bg.gameObject.AddUISprite("coinSprite", "TRoot", "coins", 0, new Vector2(0f, 3.9f), false);
            this.coinLabel = bg.gameObject.AddTTLabel("coinLabel", Res.Arial, 28f, new Vector2(0f, 0f), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            this.coinLabel.color = new Color(1f, 0.90196f, 0f, 1f);
            this.coinLabel.fontStyle = FontStyle.Bold;
            this.coinLabel.effectStyle = UILabel.Effect.Shadow;
            this.coinLabel.pivot = UIWidget.Pivot.Center;
            this.coinLabel.transform.localPosition = new Vector3(-2.4f, 2.1f, 0f);
            // This is only a placeholder: Intial overwrites it with CoinNow before the popup is
            // used.
            this.coinLabel.text = PlayerData.Instance.Coins.ToString();
            this.coinAddGo = bg.gameObject.AddGo("coinAddGo", string.Empty);
            ButtonEle btnCoinAdd = this.coinAddGo.AddComponent<ButtonEle>();
            btnCoinAdd.Initialize(2, new Vector2(77.3f, 2.8f), Res.SpriteGet("Protack", "btn_add", false), Res.SpriteGet("Protack", "btn_add_on", false), null, true);
            btnCoinAdd.OnRelease += new Action<GameObject>(this.OnCoinAddRelease);
            ButtonEle btnUnlock = bg.gameObject.AddGo("btnUnlock", string.Empty).AddComponent<ButtonEle>();
            btnUnlock.Initialize(2, new Vector2(-107.1f, -70.6f), Res.SpriteGet("TRoot", "btn_unlock", false), null, null, true);
            btnUnlock.OnRelease += new Action<GameObject>(this.OnUnlockRelease);
            ButtonEle btnClose = bg.gameObject.AddGo("btnClose", string.Empty).AddComponent<ButtonEle>();
            btnClose.Initialize(2, new Vector2(98.3f, -70.6f), Res.SpriteGet("TRoot", "btn_no", false), null, null, true);
            btnClose.OnRelease += new Action<GameObject>(this.OnCloseRelease);
        }

        public void Intial(int inIndex)
        {
            // Slot indices are 1-based and run from 1 to 6. Any other value returns without
            // changing anything, so the previous slot's price and text remain.
            if ((inIndex < 1) || (inIndex > 6))
            {
                return;
            }
            this.SlotIndex = inIndex;
            if (ChosePropertyPage.Instance != null)
            {
                this.CoinNow = ChosePropertyPage.Instance.nowCoin;
            }
            this.coinLabel.text = this.CoinNow.ToString();
            // The index is converted to 0-based, so slot 3 reads PropSlotPrice[2].
            this.CoinCost = GameConfig.PropSlotPrice[this.SlotIndex - 1];
            // The [ffe600]...[-] tags color the price to match the coin label, because (1,
            // 0.90196, 0) is 255, 230, 0.
            this.contentLabel.text = Res.WordsGet("words_2", "UNLOCK_PROP_SLOT_1", true) + " [ffe600]" + this.CoinCost.ToString() + "[-] " + Res.WordsGet("words_2", "UNLOCK_PROP_SLOT_2", true) + "\n" + Res.WordsGet("words_2", "UNLOCK_PROP_SLOT_3", true);
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
        }

        private void CoinRefresh()
        {
            // Reads the balance from PlayerData, not CoinNow, and asks the property page to redraw
            // its own coin display too.
            this.coinLabel.text = PlayerData.Instance.Coins.ToString();
            if (ChosePropertyPage.Instance != null)
            {
                ChosePropertyPage.Instance.RefreshCoin();
            }
        }

        private void OnCoinAddRelease(GameObject go)
        {
            StorePop.Instance.Show(true);
            StorePop.Instance.BalanceChangedAction = new Action(this.CoinRefresh);
        }

        private void OnUnlockRelease(GameObject go)
        {
            // The comparison is strict, so an exact balance is enough: with CoinNow 300 and
            // CoinCost 300 the slot unlocks.
            if (this.CoinNow < this.CoinCost)
            {
                TipsPop.Instance.Show(true);
                TipsPop.Instance.CoinRefreshAction = new Action(this.CoinRefresh);
            }
            else
            {
                if (this.UnlockAction != null)
                {
                    this.UnlockAction();
                }
                // The popup deducts no coins itself; any charge is left to UnlockAction.
                base.Close();
            }
        }

        private void OnCloseRelease(GameObject go)
        {
            base.Close();
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
