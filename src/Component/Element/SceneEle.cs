/*
 * Builds one row of a scene chooser: a 480x180 draggable container holding the scene picture, a
 * title sprite, an optional caption, and either a select button or an unlock button with a price.
 * Initialize reads CurSceneType, IsUnlocked, IsMoney, CurPrice and the sprites, so those must be
 * set before it runs. A coin unlock takes coins from PlayerData at once. A money unlock registers
 * SceneUnlock with the store and starts a purchase. Both paths mark the shared RoleBatteryData
 * entry unlocked, save, refresh the buttons and then select the scene. Selecting writes
 * RoleBatteryData.Instance.SceneSelected, swaps the game's background clip and calls SelectAction,
 * which must be assigned because it is called directly.
 */
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Component.Popup;

namespace Assets.Scripts.Component.Element
{
    public class SceneEle : MonoBehaviour
    {
        #region 参数属性
        /// <summary>
        /// The scene this row stands for. Its enum name is compared with UnlockedState.Name and
        /// SceneSelected.Name, and it is lowercased to build the title sprite name.
        /// </summary>
        public SceneType CurSceneType;
        /// <summary>
        /// Local unlock flag that decides which button UnlockRefresh shows. It is set to true here
        /// on a successful unlock, but it is not read back from RoleBatteryData.
        /// </summary>
        public bool IsUnlocked;
        /// <summary>
        /// True means a real-money purchase through the IAP item id, with the price shown with a
        /// currency symbol and two decimals. False means a coin price, shown as a whole number next
        /// to coinSprite.
        /// </summary>
        public bool IsMoney;
        /// <summary>
        /// Price in coins or in money, depending on IsMoney. For example, 1200 with IsMoney false
        /// shows "1200" and deducts 1200 coins, while 0.99 with IsMoney true shows "$0.99".
        /// </summary>
        public float CurPrice;
        /// <summary>
        /// Store item id passed to StoreInventory.BuyItem. SceneUnlock also matches incoming
        /// purchase callbacks against it, so a callback for any other item is ignored.
        /// </summary>
        public string IAP;
        public string IAPIOS;
        
        public Sprite coinSprite;
        public Sprite unlockBtnSprite;

        /// <summary>
        /// Sprites SelectRefresh puts on the select button, depending on whether this row's scene
        /// is the current selection.
        /// </summary>
        public Sprite SelectSprite;
        public Sprite UnSelectSprite;

        /// <summary>
        /// Invoked after Select stores a new selection.
        /// </summary>
        public Action SelectAction;
        public Action UnlockAction;
        #endregion

        #region 组件成员
        private UI2DSprite containerSprite;
        private UI2DSprite sceneSprite;
        private UILabel sceneLabel;
        
        /// <summary>
        /// Groups the coin icon and the price label so UnlockRefresh can show or hide the whole
        /// price with one SetActive.
        /// </summary>
        private GameObject priceGo;
        private UILabel priceLabel;

        /// <summary>
        /// Both buttons are placed at (191, 0). UnlockRefresh keeps at most one of them active, so
        /// they never overlap visibly.
        /// </summary>
        private ButtonEle btnSelectEle;

        private ButtonEle btnUnlockEle;
        #endregion

        #region 构造、析构函数

        protected void Start()
        {
        }

        #endregion

        #region 组件UI开放方法
        public void Initialize(Sprite sprite, string text)
        {
            containerSprite = gameObject.AddUISprite("UISprite", null, 1, new Vector2(0, 0));
            containerSprite.GetComponent<UIWidget>().width = 480;
            containerSprite.GetComponent<UIWidget>().height = 180;
            // The drag-scroll component and collider let a drag that starts on the row scroll the
            // list that contains it.
            containerSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider();

            sceneSprite = containerSprite.gameObject.AddUISprite("sceneSprite", sprite, 0, new Vector2(-51, 0));
            
            // The title sprite name comes from the lowercased enum name, so SceneType.Default
            // looks up "scene_default_text" in the "BatteryAndRole" atlas. The sprite is then
            // pivoted left and placed at (-161, -65) inside the scene picture.
            UI2DSprite wordSprite = sceneSprite.gameObject.AddUISprite("wordSprite", Res.SpriteGet("BatteryAndRole", "scene_" + CurSceneType.ToString().ToLower() + "_text", false), 0, new Vector2(0, 0));
            wordSprite.pivot = UIWidget.Pivot.Left;
            wordSprite.transform.localPosition = new Vector3(-161, -65, 0);

            sceneLabel = sceneSprite.gameObject.AddTTLabel("roleLabel", Res.Arial, 34, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
            sceneLabel.spacingX = 1;
            sceneLabel.spacingY = 4;
            sceneLabel.fontStyle = FontStyle.Bold;
            sceneLabel.pivot = UIWidget.Pivot.Center;
            sceneLabel.color = Color.white;
            sceneLabel.effectStyle = UILabel.Effect.Shadow;
            // Each '|' becomes a line break, so "Deep|Sea" shows on two lines. The text must not
            // be null, because Replace runs before the emptiness check. An empty caption keeps the
            // label but hides it.
            sceneLabel.text = text.Replace("|", "\n");
            if (string.IsNullOrEmpty(text))
            {
                sceneLabel.gameObject.SetActive(false);
            }

            btnSelectEle = containerSprite.gameObject.AddGo("btnSelectEle", GameProc.Text_Empty).AddComponent<ButtonEle>();
            // The select button starts with the "btn_chose" sprite. SelectRefresh later replaces
            // it with SelectSprite or UnSelectSprite.
            btnSelectEle.Initialize(2, new Vector2(191, 0), Res.SpriteGet("settingscreen", "btn_chose", false), null, null, true);
            btnSelectEle.OnPress += OnBtnSelectPress;
            btnSelectEle.OnDragOut += OnBtnSelectDragOut;
            btnSelectEle.OnRelease += OnBtnSelectRelease;

            btnUnlockEle = containerSprite.gameObject.AddGo("btnUnlockEle", GameProc.Text_Empty).AddComponent<ButtonEle>();
            btnUnlockEle.Initialize(2, new Vector2(191, 0), Res.SpriteGet("BatteryAndRole", "unlock_btn", false), null, null, true);
            btnUnlockEle.OnPress += OnBtnUnlockPress;
            btnUnlockEle.OnDragOut += OnBtnUnlockDragOut;
            btnUnlockEle.OnRelease += OnBtnUnlockRelease;

            // Adds the localized "UNLOCK" caption as a child of the unlock button, so it shows and
            // hides with that button.
            UILabel label = btnUnlockEle.gameObject.AddTTLabel("priceLabel", Res.Arial, 18, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
            label.fontStyle = FontStyle.Bold;
            label.pivot = UIWidget.Pivot.Center;
            label.color = new Color(1, 1, 1);
            label.text = Res.WordsGet("words_1", "UNLOCK", true);


            priceGo = containerSprite.gameObject.AddGo("priceGo", GameProc.Text_Empty);
            priceGo.transform.localPosition = new Vector3(203, -46, 0);

            // Coin price: a coin icon at x -52 with a yellow whole-number label beside it.
            if (!IsMoney)
            {
                priceGo.AddUISprite("priceCoinSprite", coinSprite, 0, new Vector2(-52, 0));

                priceLabel = priceGo.AddTTLabel("priceLabel", Res.Arial, 20, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
                priceLabel.spacingX = 1;
                priceLabel.spacingY = 4;
                priceLabel.fontStyle = FontStyle.Bold;
                priceLabel.pivot = UIWidget.Pivot.Left;
                priceLabel.color = new Color(1f, 0.90f, 0.0f);
                priceLabel.effectStyle = UILabel.Effect.Outline8;
                priceLabel.effectColor = new Color(0, 0, 0, 74f / 255f);
                priceLabel.text = CurPrice.ToString("f0");
                priceLabel.transform.localPosition = new Vector3(-33, -5);
            }
            else
            {
                // Money price: there is no icon, so the group moves to x 219 and the label to x
                // -60. The symbol follows Res.Language: "￥" for Chinese and "$" otherwise.
                priceGo.transform.localPosition = new Vector3(219, -46, 0);

                priceLabel = priceGo.AddTTLabel("priceLabel", Res.Arial, 20, new Vector2(-60, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic);
                priceLabel.spacingX = 2;
                priceLabel.spacingY = 4;
                priceLabel.fontStyle = FontStyle.Bold;
                priceLabel.pivot = UIWidget.Pivot.Left;
                priceLabel.color = new Color(1f, 0.90f, 0.0f);
                priceLabel.effectStyle = UILabel.Effect.Outline8;
                priceLabel.effectColor = new Color(0, 0, 0, 74f / 255f);
                priceLabel.text = (Res.Language == SystemLanguage.Chinese ? "￥" : "$") + CurPrice.ToString("f2");
                priceLabel.transform.localPosition = new Vector3(-60, 0);
            }

            // Sets the starting visibility. It must come last because it uses priceGo and both
            // buttons.
            UnlockRefresh();
        }

        #endregion

        #region 按钮点击事件
        private void OnBtnSelectPress(GameObject go)
        {
            // Selection happens on press rather than on release. The scale is reset to 1 in every
            // handler.
            go.transform.localScale = new Vector3(1, 1, 1);
            Select();
        }

        private void OnBtnSelectDragOut(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
        }

        private void OnBtnSelectRelease(GameObject go)
        {
            go.transform.localScale = new Vector3(1, 1, 1);
        }

        private void Select()
        {
            // Tapping the scene that is already selected does nothing, so SelectAction fires only
            // on a real change.
            if (RoleBatteryData.Instance.SceneSelected.Name == CurSceneType.ToString())
            {
                return;
            }

            // Matches the name exactly, including case. Only an entry that exists and is unlocked
            // can be selected.
            UnlockedState curSceneType = RoleBatteryData.Instance.SceneUnlocked.FirstOrDefault(p => p.Name == CurSceneType.ToString());
            if (curSceneType != null && curSceneType.IsUnlocked)
            {
                RoleBatteryData.Instance.SceneSelected = curSceneType;
                // The name is parsed back to the enum to pick the music: Default gets
                // "background1" and every other scene gets "back_Christmas".
                SceneType sceneType = (SceneType)Enum.Parse(typeof(SceneType), RoleBatteryData.Instance.SceneSelected.Name);
                if (sceneType == SceneType.Default)
                {
                    GameRoot.Instance.BgClipGame = Res.AudioClips["background1"];
                }
                else
                {
                    GameRoot.Instance.BgClipGame = Res.AudioClips["back_Christmas"];
                }

                SelectAction();
            }
        }

        /// <summary>
        /// Compares names only, so it can run on every row after any selection change.
        /// </summary>
        public void SelectRefresh()
        {
            if (RoleBatteryData.Instance.SceneSelected.Name == CurSceneType.ToString())
            {
                btnSelectEle.Sprite = SelectSprite;
            }
            else
            {
                btnSelectEle.Sprite = UnSelectSprite;
            }
        }

        #endregion

        #region 按钮解锁点击事件
        /// <summary>
        /// Pressing or dragging out of the unlock button does nothing; only release triggers
        /// Unlock.
        /// </summary>
        private void OnBtnUnlockPress(GameObject go)
        {
        }

        private void OnBtnUnlockDragOut(GameObject go)
        {
        }

        private void OnBtnUnlockRelease(GameObject go)
        {
            Unlock();
        }

        private void Unlock()
        {
            if (IsMoney)
            {
                // Assigning the delegate, rather than adding to it, replaces any handler left
                // there, so only the row tapped last receives store callbacks. SceneUnlock then
                // filters them by IAP id.
                StoreEventHandler.Current.OnGoodBalanceChangedAction = SceneUnlock;
                AeTracker.TrackClickUnlock(CurSceneType.GetDescription(), "Fish1_iap_" + IAP);
                Soomla.Store.StoreInventory.BuyItem(IAP);

            }
            else
            {
                // When there are not enough coins, the tips popup opens and inherits
                // RoleBatteryPop's coin refresh action if one exists, and nothing is changed. For
                // example, 800 coins against a price of 1200 lands here.
                if (PlayerData.Instance.Coins < CurPrice)
                {
                    TipsPop.Instance.Show(false);
                    if (RoleBatteryPop.Instance != null && RoleBatteryPop.Instance.CoinRefreshAction != null)
                    {
                        TipsPop.Instance.CoinRefreshAction = RoleBatteryPop.Instance.CoinRefreshAction;
                    }

                    return;
                }

                // The names are compared case-insensitively. An entry that is missing or already
                // unlocked causes no charge.
                UnlockedState curSceneType = RoleBatteryData.Instance.SceneUnlocked.FirstOrDefault(p => p.Name.ToLower() == CurSceneType.ToString().ToLower());
                if (curSceneType != null && !curSceneType.IsUnlocked)
                {
                    // Convert.ToInt32 rounds the float price to the nearest integer. With 1500
                    // coins and a price of 1200, 300 coins remain and are reported to the tracker.
                    int price = Convert.ToInt32(CurPrice);
                    PlayerData.Instance.Coins -= price;
                    AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, price, PlayerData.Instance.Coins, "Unlock" + CurSceneType);
                    curSceneType.IsUnlocked = true;
                    IsUnlocked = true;
                    if (RoleBatteryPop.Instance != null && RoleBatteryPop.Instance.CoinRefreshAction != null)
                    {
                        RoleBatteryPop.Instance.CoinRefreshAction();
                    }
                    // Persists both the unlock state and the new coin balance under one save key.
                    GameRoot.Instance.DataSave("RoleBatteryData_PlayerData");

                    // The refresh runs before Select so the select button is already visible when
                    // the row becomes selected.
                    UnlockRefresh();
                    Select();
                }
            }
        }

        /// <summary>
        /// Store callback for money unlocks. It ignores other item ids, and does nothing for a
        /// repeat callback once the entry is already unlocked. No coins are touched on this path.
        /// </summary>
        public void SceneUnlock(string itemId)
        {
            if (itemId != IAP)
                return;
            UnlockedState curSceneType = RoleBatteryData.Instance.SceneUnlocked.FirstOrDefault(p => p.Name.ToLower() == CurSceneType.ToString().ToLower());
            if (curSceneType != null && !curSceneType.IsUnlocked)
            {
                curSceneType.IsUnlocked = true;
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

        public void UnlockRefresh()
        {
            // The Valentine scene hides the price and both buttons whatever its unlock state, so
            // it can be neither bought nor selected from this row.
            if (CurSceneType == SceneType.Valentine)
            {
                priceGo.gameObject.SetActive(false);
                btnUnlockEle.gameObject.SetActive(false);
                btnSelectEle.gameObject.SetActive(false);
                return;
            }

            // A locked row shows the price and the unlock button, and an unlocked row shows only
            // the select button.
            if (!IsUnlocked)
            {
                priceGo.gameObject.SetActive(true);
                btnUnlockEle.gameObject.SetActive(true);
                btnSelectEle.gameObject.SetActive(false);
            }
            else
            {
                priceGo.gameObject.SetActive(false);
                btnUnlockEle.gameObject.SetActive(false);
                btnSelectEle.gameObject.SetActive(true);
            }
        }
        #endregion

     
    }
}
