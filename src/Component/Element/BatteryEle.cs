/*
 * Builds one row of a scrollable battery list, showing the battery's sprite, its name, a price in
 * coins or real money, and either an unlock button or a select button. Set the public fields
 * (type, IsUnlocked, IsMoney, CurPrice, IAP, sprites, actions) before Initialize, because
 * Initialize reads IsMoney and CurPrice to lay out the price and ends with UnlockRefresh. A coin
 * unlock deducts from PlayerData. A money unlock buys through the store, and the store's balance
 * callback reaches BatteryUnlock. Both paths mark the shared RoleBatteryData entry unlocked, save,
 * relayout and select. Selecting writes RoleBatteryData.Instance.BatterySelected and invokes
 * SelectAction.
 */
using System;
using System.Linq;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Soomla.Store;
using UnityEngine;
namespace Assets.Scripts.Component.Element
{
	public class BatteryEle : MonoBehaviour
    {
        //BatteryType
        public BatteryType CurBatteryType;
        //IsOn
        public bool IsUnlocked;
        /// <summary>
        /// When true, the price is real money and unlocking buys store item IAP. When false, the
        /// price is in coins deducted from PlayerData.
        /// </summary>
        public bool IsMoney;
        /// <summary>
        /// The price is shown with no decimals for coins and two decimals for money. For coins it
        /// is also converted to an int and subtracted from the balance.
        /// </summary>
        public float CurPrice;
        public string IAP;
        public string IAPIOS;
        public Sprite coinSprite; 
        public Sprite unlockBtnSprite;
        public Sprite SelectSprite;
        public Sprite UnSelectSprite;
        /// <summary>
        /// Select invokes this without a null check, so it must be assigned before any successful
        /// selection.
        /// </summary>
        public Action SelectAction;
        public Action UnlockAction;

        private UI2DSprite containerSprite;
        private UI2DSprite batterySprite;
        private UILabel batteryLabel;
        private GameObject priceGo;
        private UILabel priceLabel;
        

        private ButtonEle btnSelectEle;
        private ButtonEle btnUnlockEle;




        protected void Start()
        {

        }

        public void Initialize(Sprite sprite, string text)
        {
            //ContainerSprite
            containerSprite = gameObject.AddUISprite("ItemContainer", (Sprite)null, 1, new Vector2(0, 0));
            containerSprite.GetComponent<UIWidget>().width = 480;
            containerSprite.GetComponent<UIWidget>().height = 120;
            // The drag-scroll component and collider let the row receive input and pass drags to
            // the enclosing scroll view.
            containerSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider();

            //BatterySprite
            batterySprite = containerSprite.gameObject.AddUISprite("batterySprite", sprite, 0, new Vector2(-173, 0));
            batteryLabel = containerSprite.gameObject.AddTTLabel("batteryLabel", Res.Arial, 16, new Vector2(-110, 0), pivot: UIWidget.Pivot.Center);
            batteryLabel.spacingX = 2;
            batteryLabel.spacingY = 4;
            batteryLabel.fontStyle = FontStyle.Bold;
            batteryLabel.pivot = UIWidget.Pivot.Left;
            batteryLabel.color = Color.white;
            batteryLabel.effectStyle = UILabel.Effect.Outline8;
            batteryLabel.effectColor = new Color(69/255f, 164/255f, 215/255f);
            // A "|" in the text becomes a line break, so "Big|Gun" shows on two lines.
            batteryLabel.text = text.Replace("|","\n");

            //priceGo
            priceGo = containerSprite.gameObject.AddGo("priceGo");
            // Coin prices get a coin icon to the left of the number. Money prices show only a
            // currency-prefixed label.
            if (!IsMoney)
            {
                //priceCoinSprite
                priceGo.AddUISprite("priceCoinSprite", coinSprite, 0, new Vector2(-52, 0));
                //priceLabel
                priceLabel = priceGo.AddTTLabel("priceLabel", Res.Arial, 20, new Vector2(0, 0), pivot: UIWidget.Pivot.Center);
                priceLabel.spacingX = 1;
                priceLabel.spacingY = 4;
                priceLabel.fontStyle = FontStyle.Bold;
                priceLabel.pivot = UIWidget.Pivot.Left;
                priceLabel.color = new Color(255 / 255f, 229 / 255f, 0 / 255f);
                priceLabel.effectStyle = UILabel.Effect.Outline8;
                priceLabel.effectColor = new Color(0, 0, 0, 74 / 255f);
                priceLabel.text = CurPrice.ToString("f0");
                priceLabel.transform.localPosition = new Vector3(-33, -5);
            }
            else
            {
                priceLabel = priceGo.AddTTLabel("priceLabel", Res.Arial, 20, new Vector2(-60, 0), pivot: UIWidget.Pivot.Center);
                priceLabel.spacingX = 2;
                priceLabel.spacingY = 4;
                priceLabel.fontStyle = FontStyle.Bold;
                priceLabel.pivot = UIWidget.Pivot.Left;
                priceLabel.color = new Color(255 / 255f, 229 / 255f, 0 / 255f);
                priceLabel.effectStyle = UILabel.Effect.Outline8;
                priceLabel.effectColor = new Color(0, 0, 0, 74 / 255f);
                // The currency symbol depends on Res.Language: a price of 0.99 shows as "$0.99",
                // or "￥0.99" when the language is Chinese.
                priceLabel.text = (Res.Language == SystemLanguage.Chinese ? "￥" : "$") + CurPrice.ToString("f2");
                priceLabel.transform.localPosition = new Vector3(-60, 0);
            }

            //BtnSelectEle
            btnSelectEle = containerSprite.gameObject.AddGo("btnSelectEle").AddComponent<ButtonEle>();
            // Both buttons sit at the same spot (191, 0). UnlockRefresh keeps only one of them
            // active at a time.
            btnSelectEle.Initialize(2, new Vector2(191, 0), Res.SpriteGet("settingscreen", "btn_chose"));
            btnSelectEle.OnPress += OnBtnSelectPress;
            btnSelectEle.OnDragOut += OnBtnSelectDragOut;
            btnSelectEle.OnRelease += OnBtnSelectRelease;

            //BtnUnlockEle
            btnUnlockEle = containerSprite.gameObject.AddGo("btnUnlockEle").AddComponent<ButtonEle>();
            btnUnlockEle.Initialize(2, new Vector2(191, 0), Res.SpriteGet("BatteryAndRole", "unlock_btn"));
            btnUnlockEle.OnPress += OnBtnUnlockPress;
            btnUnlockEle.OnDragOut += OnBtnUnlockDragOut;
            btnUnlockEle.OnRelease += OnBtnUnlockRelease;
            //unlockLabel
            UILabel unlockLabel = btnUnlockEle._backSprite.gameObject.AddTTLabel("priceLabel", Res.Arial, 18, pivot: UIWidget.Pivot.Center);
            unlockLabel.fontStyle = FontStyle.Bold;
            unlockLabel.pivot = UIWidget.Pivot.Center;
            unlockLabel.color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
            unlockLabel.text = Res.WordsGet("words_1", "UNLOCK");
            // UnlockRefresh needs the label, priceGo and both buttons created above, so it must
            // stay the last step.
            UnlockRefresh();
        }

        private void OnBtnSelectPress(GameObject go)
        {
            // Selection happens on press, not release. The scale is just reset to 1.
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1);
            Select();
        }

        private void OnBtnSelectDragOut(GameObject go)
        {
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1);
        }

        private void OnBtnSelectRelease(GameObject go)
        {
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1);
        }

        private void Select()
        {
            // Selecting the battery that is already chosen does nothing, so SelectAction is not
            // invoked again.
            if (RoleBatteryData.Instance.BatterySelected.Name == CurBatteryType.ToString())
            {
                return;
            }

            // The lookup uses an exact, case-sensitive name match. A missing or still-locked entry
            // leaves the selection unchanged.
            UnlockedState currentState = RoleBatteryData.Instance.BatteryUnlocked.FirstOrDefault(p => p.Name == CurBatteryType.ToString());
            if (currentState != null)
            {
                if (currentState.IsUnlocked)
                {
                    //data
                    RoleBatteryData.Instance.BatterySelected = currentState;
                    SelectAction();
                }
            }
        }

        /// <summary>
        /// Compares the shared selected name with this row's type and shows the selected or
        /// unselected sprite to match.
        /// </summary>
        public void SelectRefresh()
        {
            if (RoleBatteryData.Instance.BatterySelected.Name == CurBatteryType.ToString())
            {
                btnSelectEle.Sprite = SelectSprite;
            }
            else
            {
                btnSelectEle.Sprite = UnSelectSprite;
            }
        }

        private void OnBtnUnlockPress(GameObject go)
        {
          
        }

        private void OnBtnUnlockDragOut(GameObject go)
        {

        }

        private void OnBtnUnlockRelease(GameObject go)
        {
            // Unlocking runs on release, while selecting runs on press.
            Unlock();
        }

        private void Unlock()
        {
            if (IsMoney)
            {
                // The store's single callback is replaced by this row's BatteryUnlock before the
                // purchase starts. The last row to start a purchase receives balance changes, and
                // BatteryUnlock ignores item IDs other than its own IAP.
                StoreEventHandler.Current.OnGoodBalanceChangedAction = BatteryUnlock;
                StoreInventory.BuyItem(IAP);
            }
            else
            {
                // With too few coins, a tips popup is shown and handed the battery popup's coin
                // refresh action when one exists. Nothing is charged or unlocked.
                if (PlayerData.Instance.Coins < CurPrice)
                {
                    TipsPop.Instance.Show(false);
                    if(RoleBatteryPop.Instance!=null  && RoleBatteryPop.Instance.CoinRefreshAction!=null)
                    {
                        TipsPop.Instance.CoinRefreshAction = RoleBatteryPop.Instance.CoinRefreshAction;
                    }
                    return;
                }

                // This lookup ignores case, unlike the one in Select.
                UnlockedState unlocked = RoleBatteryData.Instance.BatteryUnlocked.FirstOrDefault(p => p.Name.ToLower() == CurBatteryType.ToString().ToLower());
                if (unlocked != null)
                {
                    // An entry that is already unlocked is never charged a second time.
                    if (unlocked.IsUnlocked == false)
                    {
                        //coin
                        int coin = Convert.ToInt32(CurPrice);
                        PlayerData.Instance.Coins -= coin;
                        // Records the spend with the new balance and a reason such as "Unlockbt2".
                        AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, coin, PlayerData.Instance.Coins, "Unlock" + CurBatteryType);

                        //unlock
                        unlocked.IsUnlocked = true;
                        IsUnlocked = true;
                        if(RoleBatteryPop.Instance!=null  && RoleBatteryPop.Instance.CoinRefreshAction!=null)
                        {
                            RoleBatteryPop.Instance.CoinRefreshAction();
                        }
                       
                        // Saving comes after both the coin deduction and the unlock flag are set,
                        // so they persist together.
                        GameRoot.Instance.DataSave("RoleBatteryData_PlayerData");
                        UnlockRefresh();
                        // Select now finds the entry unlocked, makes it the selected battery and
                        // invokes SelectAction.
                        Select();
                    }
                }
            }
        }

        /// <summary>
        /// Called by the store after a balance change. It returns early for any item other than
        /// this row's IAP. No coins are deducted here because the purchase already paid.
        /// </summary>
        public void BatteryUnlock(string itemId)
        {
            if (itemId != IAP)
            {
                return;
            }

            UnlockedState unlocked = RoleBatteryData.Instance.BatteryUnlocked.FirstOrDefault(p => p.Name.ToLower() == CurBatteryType.ToString().ToLower());
            if (unlocked != null)
            {
                if (unlocked.IsUnlocked == false)
                {
                    //unlock
                    unlocked.IsUnlocked = true;
                    IsUnlocked = true;
                    if (RoleBatteryPop.Instance != null && RoleBatteryPop.Instance.CoinRefreshAction != null)
                    {
                        RoleBatteryPop.Instance.CoinRefreshAction();
                    }
                    GameRoot.Instance.DataSave("RoleBatteryData_PlayerData");
                    UnlockRefresh();
                    Select();
                }
            }
        }

        public void UnlockRefresh()
        {
            // Stacks the label above the price while locked. For example, with a label height of
            // 40: node = 68, the label's y = 34 - 20 = 14, and priceGo's y = -34 + 14 = -20.
            // Unlocked rows center the label at y = 0 and hide the price.
            float battleyHeight = batteryLabel.height;
            float offset = 28;
            float node = battleyHeight + offset;
            if (!IsUnlocked)
            {
                batteryLabel.transform.localPosition = new Vector3(-110, node * 0.5f - battleyHeight * 0.5f, 0);
                priceGo.gameObject.SetActive(true);
                priceGo.transform.localPosition = new Vector3(-47, -node * 0.5f + offset * 0.5f, 0);

                btnUnlockEle.gameObject.SetActive(true);
                btnSelectEle.gameObject.SetActive(false);
            }
            else
            {
                batteryLabel.transform.localPosition = new Vector3(-110, 0, 0);
                priceGo.gameObject.SetActive(false);
                // priceGo is still positioned while hidden, so it is already in place if it is
                // shown again.
                priceGo.transform.localPosition = new Vector3(-47, -node * 0.5f + offset * 0.5f, 0);

                btnUnlockEle.gameObject.SetActive(false);
                btnSelectEle.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Uses the same case-insensitive name comparison as the lookups in Unlock and
        /// BatteryUnlock.
        /// </summary>
        private bool IsCurBattery(UnlockedState p)
        {
            return p.Name.ToLower() == CurBatteryType.ToString().ToLower();
        }
    }
}
