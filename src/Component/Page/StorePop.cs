/*
 * Builds a coin store popup from StoreInfo.CurrencyPacks, sorted by currency amount from largest
 * to smallest. Each row has a pack image, a bobbing bubble, a name label and a buy button whose
 * object name carries the pack id. Initialize builds everything and then calls Close, so the popup
 * exists hidden and is reused, because Close here does not destroy it. Show raises the popup above
 * the last pop, refreshes the balance and starts the billing service in the background. Close
 * stops the service, shows the banner again, fires CloseAction and clears both callbacks. A
 * release on a buy button turns its name back into a pack id and passes it to
 * StoreInventory.BuyItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Data;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Page
{
    public class StorePop : Pop
    {
        //单例
        private static StorePop _instance;
        /// <summary>
        /// The first access builds the popup, and Initialize ends with Close, so callers must call
        /// Show to display it.
        /// </summary>
        public static StorePop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("StorePop", "POP").AddComponent<StorePop>();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

        private readonly Vector2 _balancePosition = new Vector2(0, 305);
        private NumberEle _balanceNumberEle;
        /// <summary>
        /// Row i sits at ItemStartPosition + ItemLineHeight * i. The name is 70 to the right of
        /// that and the button 308 to the right; row 1 gives (-148,170), name (-78,170), button
        /// (160,170).
        /// </summary>
        public Vector2 ItemPanelPosition = new Vector2(0, -60);
        public Vector2 ItemPanelSize = new Vector2(440, 680);
        public Vector2 ItemStartPosition = new Vector2(-148, 280);
        public Vector2 ItemLineHeight = new Vector2(0, -110);
        public Vector2 ItemImageWidth = new Vector2(70, 0);
        public Vector2 ItemNameWidth = new Vector2(238, 0);
        private UIPanel _itemPanel;

        public Action BalanceChangedAction;
        public Action CloseAction;

        /// <summary>
        /// Compares p2 to p1, so packs with a larger CurrencyAmount sort first.
        /// </summary>
        public int ItemSortCompare(VirtualCurrencyPack p1, VirtualCurrencyPack p2)
        {
            return p2.CurrencyAmount.CompareTo(p1.CurrencyAmount);
        }

        public override void Initialize()
        {
            base.Initialize();

            UI2DSprite bg = gameObject.AddUISprite("bg", "Background", "di", 0, new Vector2(0, 0));
            bg.AddClickTrigger(new EventDelegate());

            // The three frame pieces sit at depth 99 and are pivoted at the top, bottom-left and
            // bottom-right, so they anchor to the edges at y 400 / -399 and x ±240.
            UI2DSprite bgUp = gameObject.AddUISprite("bg_up", "Background", "Scene_2_2_T", 99, new Vector2(0, 0), false);
            bgUp.pivot = UIWidget.Pivot.Top;
            bgUp.transform.localPosition = new Vector3(0, 400f);

            UI2DSprite bgUpL = gameObject.AddUISprite("bg_up_l", "Background", "Scene_2_2_L", 99, new Vector2(0, 0), false);
            bgUpL.pivot = UIWidget.Pivot.BottomLeft;
            bgUpL.transform.localPosition = new Vector3(-240, -399f);

            UI2DSprite bgUpR = gameObject.AddUISprite("bg_up_r", "Background", "Scene_2_2_R", 99, new Vector2(0, 0), false);
            bgUpR.pivot = UIWidget.Pivot.BottomRight;
            bgUpR.transform.localPosition = new Vector3(240, -399f);

            GameObject balanceObj = bg.gameObject.AddGo("balanceObj");
            balanceObj.transform.localPosition = _balancePosition;
            UI2DSprite balance = balanceObj.AddUISprite("balance", "TRoot", "coins", 0, Vector2.zero);
            balance.type = UIBasicSprite.Type.Sliced;
            balance.border = new Vector4(50, 15, 50, 15);
            balance.width = 280;
            _balanceNumberEle = balanceObj.AddGo("Go").AddComponent<NumberEle>();
            _balanceNumberEle.Initialize();
            _balanceNumberEle.numberLabel.color = Color.white;
            _balanceNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            _balanceNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;

            GameObject itemPanelObj = bg.gameObject.AddGo("itemListObj");
            itemPanelObj.transform.localPosition = ItemPanelPosition;
            _itemPanel = itemPanelObj.AddScrollView(ItemPanelSize, Panel.depth + 8);

            List<VirtualCurrencyPack> currencyPacks = StoreInfo.CurrencyPacks;
            // Sorts the pack list in place with ItemSortCompare before any rows are laid out.
            currencyPacks.Sort(ItemSortCompare);
            for (int i = 0; i < currencyPacks.Count; i++)
            {
                // The row object and its image sprite both use the pack id as their name and key.
                GameObject temGo = _itemPanel.gameObject.AddGo(currencyPacks[i].ID);
                temGo.transform.localPosition = ItemStartPosition + ItemLineHeight * i;
                temGo.gameObject.AddUISprite("item", "Store", currencyPacks[i].ID, 0, Vector2.zero, false);

                UI2DSprite bubleSprite = temGo.gameObject.AddUISprite("bubble", "homepage", "paopao", 1, Vector2.zero, false);
                bubleSprite.alpha = 0.7f;
                bubleSprite.transform.localScale = new Vector3(0.42f, 0.42f, 0);
                UpDownEff upDownEff = temGo.gameObject.AddComponent<UpDownEff>();
                // Unity's integer Random.Range excludes the upper bound, so the bubble's effect
                // gets values in 8–11, 4–7 and -3–2.
                upDownEff.Intial(ItemStartPosition + ItemLineHeight * i, UnityEngine.Random.Range(8, 12), UnityEngine.Random.Range(4, 8),
                   UnityEngine.Random.Range(-3, 3), 1);
                // The name label is a child of the panel, not of the row, so it does not move with
                // the row's UpDownEff.
                UILabel moneyLabel = _itemPanel.gameObject.AddTTLabel("name", Res.Arial, 22, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely,
                    NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                moneyLabel.spacingX = 1;
                moneyLabel.spacingY = 4;
                moneyLabel.color = new Color(224 / 255f, 68 / 255f, 10 / 255f);
                moneyLabel.fontStyle = FontStyle.Bold;
                moneyLabel.pivot = UIWidget.Pivot.Left;
                moneyLabel.transform.localPosition = ItemStartPosition + ItemLineHeight * i + ItemImageWidth;
                moneyLabel.text = currencyPacks[i].Name;
                // The "buy_" prefix is what OnButtonBuyRelease strips to recover the pack id.
                ButtonEle buttonEle = _itemPanel.gameObject.AddGo("buy_" + currencyPacks[i].ID).AddComponent<ButtonEle>();
               
                buttonEle.Initialize(2, ItemStartPosition + ItemLineHeight * i + ItemImageWidth + ItemNameWidth,
                    Res.SpriteGet("BatteryAndRole", "unlock_btn"), null, null, true);
                buttonEle._backSprite.type = UIBasicSprite.Type.Sliced;
                buttonEle._backSprite.border = new Vector4(20, 10, 20, 10);
                buttonEle._backSprite.width = 120;

                buttonEle.OnPress += OnButtonBuyPress;
                buttonEle.OnDragOut += OnButtonBuyDragOut;
                buttonEle.OnRelease += OnButtonBuyRelease;

                // The cast throws InvalidCastException for a pack with another purchase type. The
                // label prefers the market's price-and-currency text and falls back to Price
                // formatted "0.00", so 0.99 shows as "0.99".
                string label = ((PurchaseWithMarket)currencyPacks[i].PurchaseType).MarketItem.MarketPriceAndCurrency;
                if (string.IsNullOrEmpty(label))
                {
                    label = ((PurchaseWithMarket)currencyPacks[i].PurchaseType).MarketItem.Price.ToString("0.00");
                }
                UILabel priceLabel = buttonEle.gameObject.AddTTLabel("price", Res.Arial, 22, new Vector2(0, -3), 100, UILabel.Overflow.ResizeFreely,
                    NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                priceLabel.spacingX = 1;
                priceLabel.spacingY = 4;
                priceLabel.color = Color.white;
                priceLabel.fontStyle = FontStyle.Bold;
                priceLabel.pivot = UIWidget.Pivot.Center;
                priceLabel.text = label;
            }

            // Leaves the newly built popup closed until Show is called.
            Close();
        }
        /// <summary>
        /// Sets the balance directly to the current coins and hides the ad banner; Close shows the
        /// banner again.
        /// </summary>
        public void Intial()
        {
            _balanceNumberEle.SetNumber(PlayerData.Instance.Coins);
            AdHub.HideBanner();
        }
        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);

            // Places the popup's render queue and depth 14 above the last entry in Pop.PopList; an
            // empty list makes the index -1 and throws.
            Panel.startingRenderQueue = Pop.PopList[Pop.PopList.Count - 1].Panel.startingRenderQueue + 14;
            Panel.depth = Pop.PopList[Pop.PopList.Count - 1].Panel.depth + 14;
            _itemPanel.depth = Panel.depth + 20;
            // The balance callback is cleared on every Show, so callers must assign it after Show.
            BalanceChangedAction = null;

            Intial();
            SoomlaStore.StartIabServiceInBg();
        }

        /// <summary>
        /// Initialize also runs this, which stops the billing service and shows the banner once at
        /// creation. CloseAction runs at most once per assignment because both callbacks are
        /// cleared afterwards.
        /// </summary>
        public override void Close()
        {
            base.Close();

            SoomlaStore.StopIabServiceInBg();
            AdHub.ShowBanner();
           
            if(CloseAction!=null)
            {
                CloseAction();
            }

            BalanceChangedAction = null;
            CloseAction = null;
        }

        void OnBackRelease(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// Press, drag-out and release all reset the button's scale to 1.
        /// </summary>
        void OnButtonBuyPress(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
        }

        void OnButtonBuyDragOut(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
        }
        void OnButtonBuyRelease(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);

            // Strips the "buy_" prefix, so "buy_abc" becomes "abc".
            string buyID = go.name.Substring("buy_".Length);

            // Buys only when the id matches a listed pack and stops at the first match.
            // ShowRateAfterPurchase is set before BuyItem, and any exception is logged rather than
            // rethrown.
            foreach (VirtualCurrencyPack pack in StoreInfo.CurrencyPacks)
            {
                if (pack.ID == buyID)
                {
                    try
                    {
                        CommonSetting.Instance.ShowRateAfterPurchase = true;
                        StoreInventory.BuyItem(buyID);
                    }
                    catch (Exception e)
                    {
                        Debugger.Debug("SOOMLA/UNITY " + e.Message);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the number element's target rather than calling SetNumber as Intial does, then
        /// fires BalanceChangedAction if one is assigned.
        /// </summary>
        public void OnCurrencyBalanceChanged()
        {
            _balanceNumberEle.tarNumber = PlayerData.Instance.Coins;
            if(BalanceChangedAction!=null)
            {
                BalanceChangedAction();
            }
        }
    }
}
