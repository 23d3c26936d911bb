/*
 * Builds and runs a paged coin-shop popup for buying one in-game prop at a time. Initialize
 * creates every prop element once, and Intial(propNeed) then chooses which ones appear, places
 * them left to right one clip-width apart, and sizes the page dots. The left/right buttons and
 * EasyTouch swipes change curIndex and tween itemGo so that page sits in the clip window, then
 * refresh the dots and arrows. Buying deducts the indexed price from PlayerData coins, reports the
 * spend, invokes PropBuyAction with the prop index, saves and closes.
 */
namespace Assets.Scripts.Component.Popup
{
    using Assets.Scripts.Component.Element;
    using Assets.Scripts.Component.Page;
    using Assets.Scripts.Data;
    using Assets.Scripts.Util;
    using DG.Tweening;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class BuyPropInGamePop : Pop
    {
        private UnityEngine.GameObject coinAddGo;
        private NumberEle coinNumberEle;
        private static BuyPropInGamePop _instance;
        private UI2DSprite bg;
        private GameObject closeGo;
        private UnityEngine.GameObject unItemGo;
        /// <summary>
        /// maxIndex is the last page index: 11 after Initialize and propNeed.Count - 1 after
        /// Intial. curIndex is the page in view, kept between 0 and maxIndex.
        /// </summary>
        private int maxIndex;
        private int curIndex;
        private UIPanel itemPanel;
        private Vector3 itemIntialPosition;
        private UnityEngine.GameObject itemGo;
        /// <summary>
        /// PropInGameEleList holds all twelve elements in the fixed order 12, 9, 8, 11, 10, 7, 1 to
        /// 6. curPropInGameEleList holds only those Intial chose, in that same order, and curIndex
        /// indexes into it.
        /// </summary>
        private List<PropInGameEle> PropInGameEleList;
        private List<PropInGameEle> curPropInGameEleList;
        private PropInGameEle PropInGameEle_12;
        private PropInGameEle PropInGameEle_9;
        private PropInGameEle PropInGameEle_8;
        private PropInGameEle PropInGameEle_11;
        private PropInGameEle PropInGameEle_10;
        private PropInGameEle PropInGameEle_7;
        private PropInGameEle PropInGameEle_1;
        private PropInGameEle PropInGameEle_2;
        private PropInGameEle PropInGameEle_3;
        private PropInGameEle PropInGameEle_4;
        private PropInGameEle PropInGameEle_5;
        private PropInGameEle PropInGameEle_6;
        private UnityEngine.GameObject dotGo;
        private List<UnityEngine.GameObject> dotList;
        private Sprite dotUnselectSprite;
        private Sprite dotSelectSprite;
        private ButtonEle btnLeft;
        private ButtonEle btnRight;
        private ButtonEle btnGet;
        /// <summary>
        /// CoinRefreshAction runs after every CoinRefresh, both after a store balance change and
        /// after a purchase here. PropBuyAction receives the bought element's Index.
        /// </summary>
        public Action CoinRefreshAction;
        public Action<int> PropBuyAction;
        /// <summary>
        /// Set while a page tween runs. The swipe handler ignores gestures until the tween's
        /// OnComplete clears it.
        /// </summary>
        private bool IsSwipe;
        /// <summary>
        /// This is the page step in local units. Initialize and Intial overwrite the 140 default
        /// with 366, the clip width, so one element fills each page.
        /// </summary>
        private float itemWidth = 140f;

        public BuyPropInGamePop()
        {
        }

        /// <summary>
        /// Lazily creates the popup under the first UIRoot on first access and runs Initialize
        /// once; later accesses return the same component.
        /// </summary>
        public static BuyPropInGamePop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = Extension.AddGo(UIRoot.list[0].gameObject, "BuyPropInGamePop", "POP").AddComponent<BuyPropInGamePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // A full-screen dimming mask, sized to the root's manual resolution and drawn at 70%
            // black.
            UI2DSprite maskSprite = Extension.AddUISprite(base.gameObject, "bgMask", "TRoot", "white10_10", 0, Vector2.zero, new Vector4(2f, 2f, 2f, 2f), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
            maskSprite.color = new Color(0f, 0f, 0f, 0.7f);
            UI2DSprite bgSprite = Extension.AddUISprite(base.gameObject, "bg", "TRoot", "common_bg", 0, Vector2.zero, new Vector4(31f, 31f, 31f, 31f), new Vector2(428f, 308f), false);
            bgSprite.transform.localPosition = new Vector3(0f, 69f, 0f);

            this.closeGo = Extension.AddGo(bgSprite.gameObject, "Close", string.Empty);
            this.closeGo.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            this.closeGo.transform.localPosition = new Vector3(200f, 139f, 1f);
            ButtonEle closeBtn = Extension.AddGo(this.closeGo, "btnClose", string.Empty).AddComponent<ButtonEle>();
            closeBtn.Initialize(2, Vector2.zero, Res.SpriteGet("TRoot", "btn_cancel", false), null, null, true);
            closeBtn.OnRelease += this.OnBtnCloseRelease;

            UnityEngine.GameObject coinGo = Extension.AddGo(bgSprite.gameObject, "coinGo", string.Empty);
            coinGo.transform.localPosition = new Vector3(-103f, 116f, 0f);
            Extension.AddUISprite(coinGo, "coinSprite", "TRoot", "coins", 0, Vector2.zero, false);
            this.coinNumberEle = Extension.AddGo(coinGo, "coinLabel", string.Empty).AddComponent<NumberEle>();
            this.coinNumberEle.Initialize();
            this.coinNumberEle.transform.localPosition = new Vector3(0f, -4f, 0f);
            this.coinNumberEle.numberLabel.trueTypeFont = Res.Arial;
            this.coinNumberEle.numberLabel.fontSize = 28;
            this.coinNumberEle.numberLabel.color = new Color(1f, 0.90196f, 0f);
            this.coinNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            this.coinNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
            this.coinNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
            // Seeds the coin label with the current balance. Intial reseeds it each time the prop
            // set is chosen.
            this.coinNumberEle.SetNumber(PlayerData.Instance.Coins);

            this.coinAddGo = Extension.AddGo(coinGo, "coinAddGo", string.Empty);
            ButtonEle coinAddBtn = this.coinAddGo.AddComponent<ButtonEle>();
            coinAddBtn.Initialize(2, new Vector2(78f, 0f), Res.SpriteGet("Protack", "btn_add", false), Res.SpriteGet("Protack", "btn_add_on", false), null, true);
            coinAddBtn.OnRelease += this.OnCoinAddRelease;

            // unItemGo stays inactive. Intial reparents unused elements here so they drop out of
            // itemGo's row and out of view.
            this.unItemGo = Extension.AddGo(bgSprite.gameObject, "unItemGo", string.Empty);
            this.unItemGo.SetActive(false);
            this.PropInGameEleList = new List<PropInGameEle>();
            this.curPropInGameEleList = new List<PropInGameEle>();

            this.itemPanel = Extension.AddGo(bgSprite.gameObject, "itemPanel", string.Empty).AddComponent<UIPanel>();
            // Items draw two depth steps above the popup's own panel. The 366-wide by 140-high
            // soft clip shows exactly one 366-wide page.
            this.itemPanel.depth = this.Panel.depth + 2;
            this.itemPanel.clipping = UIDrawCall.Clipping.SoftClip;
            this.itemPanel.clipSoftness = Vector2.one;
            this.itemPanel.baseClipRegion = new Vector4(0f, 0f, 366f, 140f);
            this.itemPanel.transform.localPosition = new Vector3(0f, 21f, 0f);
            this.itemGo = Extension.AddGo(this.itemPanel.gameObject, "itemGo", string.Empty);

            // Creation order fixes the display order. Intial keeps this order and only filters it.
            this.PropInGameEle_12 = Extension.AddGo(this.itemGo, "PropInGameEle_12", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_12.Initial(12);
            this.PropInGameEleList.Add(this.PropInGameEle_12);
            this.PropInGameEle_9 = Extension.AddGo(this.itemGo, "PropInGameEle_9", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_9.Initial(9);
            this.PropInGameEleList.Add(this.PropInGameEle_9);
            this.PropInGameEle_8 = Extension.AddGo(this.itemGo, "PropInGameEle_8", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_8.Initial(8);
            this.PropInGameEleList.Add(this.PropInGameEle_8);
            this.PropInGameEle_11 = Extension.AddGo(this.itemGo, "PropInGameEle_11", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_11.Initial(11);
            this.PropInGameEleList.Add(this.PropInGameEle_11);
            this.PropInGameEle_10 = Extension.AddGo(this.itemGo, "PropInGameEle_10", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_10.Initial(10);
            this.PropInGameEleList.Add(this.PropInGameEle_10);
            this.PropInGameEle_7 = Extension.AddGo(this.itemGo, "PropInGameEle_7", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_7.Initial(7);
            this.PropInGameEleList.Add(this.PropInGameEle_7);
            this.PropInGameEle_1 = Extension.AddGo(this.itemGo, "PropInGameEle_1", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_1.Initial(1);
            this.PropInGameEleList.Add(this.PropInGameEle_1);
            this.PropInGameEle_2 = Extension.AddGo(this.itemGo, "PropInGameEle_2", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_2.Initial(2);
            this.PropInGameEleList.Add(this.PropInGameEle_2);
            this.PropInGameEle_3 = Extension.AddGo(this.itemGo, "PropInGameEle_3", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_3.Initial(3);
            this.PropInGameEleList.Add(this.PropInGameEle_3);
            this.PropInGameEle_4 = Extension.AddGo(this.itemGo, "PropInGameEle_4", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_4.Initial(4);
            this.PropInGameEleList.Add(this.PropInGameEle_4);
            this.PropInGameEle_5 = Extension.AddGo(this.itemGo, "PropInGameEle_5", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_5.Initial(5);
            this.PropInGameEleList.Add(this.PropInGameEle_5);
            this.PropInGameEle_6 = Extension.AddGo(this.itemGo, "PropInGameEle_6", string.Empty).AddComponent<PropInGameEle>();
            this.PropInGameEle_6.Initial(6);
            this.PropInGameEleList.Add(this.PropInGameEle_6);

            // Elements start at x = 0, 366, 732 and so on, so page k sits at x = 366·k and is
            // centred when itemGo is at -366·k.
            this.itemIntialPosition = new Vector3(0f, 0f, 0f);
            this.itemWidth = 366f;
            foreach (PropInGameEle ele in this.PropInGameEleList)
            {
                ele.transform.localPosition = this.itemIntialPosition;
                this.itemIntialPosition += new Vector3(this.itemWidth, 0f, 0f);
            }
            this.maxIndex = 11;
            this.curIndex = 0;

            this.dotGo = Extension.AddGo(bgSprite.gameObject, "dotGo", string.Empty);
            this.dotGo.transform.localPosition = new Vector3(0f, -56f, 0f);
            this.dotList = new List<UnityEngine.GameObject>();
            this.dotUnselectSprite = Res.SpriteGet("TRoot", "dot_unselect", false);
            this.dotSelectSprite = Res.SpriteGet("TRoot", "dot_select", false);
            // Centres the dot row at 16 units per dot. With 12 dots, 12/2 = 6 and the even
            // adjustment of -0.5 give 5.5 · -16 = -88, so the dots run from -88 to 88. With 3
            // dots, 1 · -16 = -16 puts them at -16, 0 and 16.
            Vector2 dotStart = new Vector2((Convert.ToSingle((this.maxIndex + 1) / 2) + (((this.maxIndex + 1) % 2 == 0) ? -0.5f : 0f)) * -16f, 0f);
            this.dotList = new List<UnityEngine.GameObject>();
            for (int i = 0; i <= this.maxIndex; i++)
            {
                UI2DSprite dot = Extension.AddUISprite(this.dotGo, "dot" + i, this.dotUnselectSprite, 4, dotStart + new Vector2(16 * i, 0f));
                this.dotList.Add(dot.gameObject);
            }
            // The swipe handler is subscribed once, here, when the popup is created.
            EasyTouch.On_SwipeEnd += this.EasyTouch_On_SwipeEnd;

            this.btnLeft = Extension.AddGo(bgSprite.gameObject, "btnLeft", string.Empty).AddComponent<ButtonEle>();
            this.btnLeft.Initialize(2, Vector2.zero, Res.SpriteGet("TRoot", "btn_page", false), null, null, true);
            this.btnLeft._backSprite.color = new Color(1f, 0.647058f, 0f);
            this.btnLeft._backSprite.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(20f, 60f);
            this.btnLeft.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            this.btnLeft.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            this.btnLeft.transform.localPosition = new Vector3(-196f, 22f, 0f);
            this.btnLeft.OnRelease += this.OnLeftRelease;

            this.btnRight = Extension.AddGo(bgSprite.gameObject, "btnRight", string.Empty).AddComponent<ButtonEle>();
            this.btnRight.Initialize(2, Vector2.zero, Res.SpriteGet("TRoot", "btn_page", false), null, null, true);
            this.btnRight._backSprite.color = new Color(1f, 0.647058f, 0f);
            this.btnRight._backSprite.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(20f, 60f);
            this.btnRight.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            // The right arrow reuses the same page sprite, rotated 180 degrees.
            this.btnRight.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
            this.btnRight.transform.localPosition = new Vector3(196f, 22f, 0f);
            this.btnRight.OnRelease += this.OnRightRelease;

            this.btnLeft.gameObject.SetActive(true);
            this.btnRight.gameObject.SetActive(true);
            // This first visibility pass is overwritten by RefreshDotStatus below. Its
            // btnLeftRightRefresh hides the arrows by the bounds 0 and maxIndex instead.
            if (this.curIndex <= 1)
            {
                this.btnLeft.gameObject.SetActive(false);
            }
            if (this.curIndex >= this.maxIndex - 1)
            {
                this.btnRight.gameObject.SetActive(false);
            }
            this.RefreshDotStatus();

            this.btnGet = Extension.AddGo(bgSprite.gameObject, "btnGet", string.Empty).AddComponent<ButtonEle>();
            this.btnGet.Initialize(2, Vector2.zero, Res.SpriteGet("PlayBuyProps", "btn_buy", false), null, null, true);
            this.btnGet.transform.localPosition = new Vector3(0f, -106f, 0f);
            this.btnGet.OnRelease += this.OnGetRelease;
            UILabel getLabel = Extension.AddTTLabel(this.btnGet._backSprite.gameObject, "getLabel", Res.Arial, 40f, Vector2.zero, 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            getLabel.fontStyle = FontStyle.Bold;
            getLabel.effectStyle = UILabel.Effect.Shadow;
            getLabel.pivot = UIWidget.Pivot.Center;
            getLabel.color = new Color(1f, 1f, 1f);
            getLabel.text = Res.WordsGet("words_1", "BUY", true);
            getLabel.transform.localPosition = new Vector3(0f, -4f, 0f);
        }

        /// <summary>
        /// Does nothing on a null or empty list and leaves the previous selection. Otherwise it
        /// refreshes the coins, rebuilds the shown set and resets to page 0. Only membership in
        /// propNeed counts, not its order: for example, {3, 9, 1} shows 9, 1 and 3 at x 0, 366 and
        /// 732, with maxIndex 2.
        /// </summary>
        public void Intial(List<int> propNeed)
        {
            if ((propNeed != null) && (propNeed.Count > 0))
            {
                this.coinNumberEle.SetNumber(PlayerData.Instance.Coins);
                this.curPropInGameEleList.Clear();
                this.itemIntialPosition = new Vector3(0f, 0f, 0f);
                this.itemWidth = 366f;
                foreach (PropInGameEle ele in this.PropInGameEleList)
                {
                    if (propNeed.Contains(ele.Index))
                    {
                        // Reparenting under itemGo brings back an element that an earlier call had
                        // moved to unItemGo.
                        ele.gameObject.transform.parent = this.itemGo.transform;
                        ele.transform.localPosition = this.itemIntialPosition;
                        this.itemIntialPosition += new Vector3(this.itemWidth, 0f, 0f);
                        ele.gameObject.SetActive(true);
                        this.curPropInGameEleList.Add(ele);
                    }
                    else
                    {
                        ele.gameObject.transform.parent = this.unItemGo.transform;
                        ele.gameObject.SetActive(false);
                    }
                }
                this.maxIndex = propNeed.Count - 1;
                this.curIndex = 0;
                // Moves the strip so page 0 is in view, matching curIndex 0.
                this.itemGo.transform.localPosition = new Vector3(0f, 0f, 0f);
                Vector2 dotStart = new Vector2((Convert.ToSingle((this.maxIndex + 1) / 2) + (((this.maxIndex + 1) % 2 == 0) ? -0.5f : 0f)) * -16f, 0f);
                // All twelve dots created in Initialize are re-centred for the new count. Only the
                // first maxIndex + 1 stay active.
                for (int i = 0; i <= 11; i++)
                {
                    UnityEngine.GameObject dot = this.dotList[i];
                    dot.transform.localPosition = dotStart + new Vector2(16 * i, 0f);
                    dot.SetActive(i <= this.maxIndex);
                }
                this.RefreshDotStatus();
            }
        }

        /// <summary>
        /// Disables the current game page component while the popup is open; Close turns it back
        /// on.
        /// </summary>
        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            if (BaseGamePage.Current != null)
            {
                BaseGamePage.Current.enabled = false;
            }
        }

        public override void Close()
        {
            base.Close();
            if (BaseGamePage.Current != null)
            {
                BaseGamePage.Current.enabled = true;
            }
        }

        /// <summary>
        /// Sets the coin element's target number rather than calling SetNumber, then invokes
        /// CoinRefreshAction if one is set.
        /// </summary>
        private void CoinRefresh()
        {
            this.coinNumberEle.tarNumber = PlayerData.Instance.Coins;
            if (this.CoinRefreshAction != null)
            {
                this.CoinRefreshAction();
            }
        }

        /// <summary>
        /// Marks only the dot at curIndex as selected, then refreshes the arrows. The page moves
        /// call this from the tween's OnComplete, so the dots and arrows update when the slide
        /// ends.
        /// </summary>
        private void RefreshDotStatus()
        {
            for (int i = 0; i < this.dotList.Count; i++)
            {
                UI2DSprite dotSprite = this.dotList[i].GetComponent<UI2DSprite>();
                if (i == this.curIndex)
                {
                    dotSprite.sprite2D = this.dotSelectSprite;
                }
                else
                {
                    dotSprite.sprite2D = this.dotUnselectSprite;
                }
            }
            this.btnLeftRightRefresh();
        }

        /// <summary>
        /// curIndex changes at once, then itemGo tweens to x = -itemWidth·curIndex over 0.6 s. For
        /// example, going from page 2 to page 1 moves it to -366.
        /// </summary>
        private void OnLeftRelease(UnityEngine.GameObject go)
        {
            if (this.curIndex > 0)
            {
                this.IsSwipe = true;
                this.curIndex--;
                this.itemGo.transform.DOLocalMoveX(-this.itemWidth * this.curIndex, 0.6f, false).OnComplete(() =>
                {
                    this.IsSwipe = false;
                    this.RefreshDotStatus();
                });
            }
        }

        /// <summary>
        /// Advances one page with the same 0.6 s tween. From page 0, the strip moves to -366.
        /// </summary>
        private void OnRightRelease(UnityEngine.GameObject go)
        {
            if (this.curIndex < this.maxIndex)
            {
                this.IsSwipe = true;
                this.curIndex++;
                this.itemGo.transform.DOLocalMoveX(-this.itemWidth * this.curIndex, 0.6f, false).OnComplete(() =>
                {
                    this.IsSwipe = false;
                    this.RefreshDotStatus();
                });
            }
        }

        /// <summary>
        /// Shows both arrows, then hides the left one on the first page and the right one on the
        /// last. With a single page, both are hidden.
        /// </summary>
        private void btnLeftRightRefresh()
        {
            this.btnLeft.gameObject.SetActive(true);
            this.btnRight.gameObject.SetActive(true);
            if (this.curIndex <= 0)
            {
                this.btnLeft.gameObject.SetActive(false);
            }
            if (this.curIndex >= this.maxIndex)
            {
                this.btnRight.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A left swipe advances to the next page and a right swipe goes back, matching the arrows.
        /// At the bounds, the gesture does nothing.
        /// </summary>
        private void EasyTouch_On_SwipeEnd(Gesture gesture)
        {
            if (this.IsSwipe)
            {
                return;
            }
            if ((gesture.swipe == EasyTouch.SwipeType.Left) && (this.curIndex < this.maxIndex))
            {
                this.IsSwipe = true;
                this.curIndex++;
                this.itemGo.transform.DOLocalMoveX(-this.itemWidth * this.curIndex, 0.6f, false).OnComplete(() =>
                {
                    this.IsSwipe = false;
                    this.RefreshDotStatus();
                });
            }
            if ((gesture.swipe == EasyTouch.SwipeType.Right) && (this.curIndex > 0))
            {
                this.IsSwipe = true;
                this.curIndex--;
                this.itemGo.transform.DOLocalMoveX(-this.itemWidth * this.curIndex, 0.6f, false).OnComplete(() =>
                {
                    this.IsSwipe = false;
                    this.RefreshDotStatus();
                });
            }
        }

        private void OnBtnCloseRelease(UnityEngine.GameObject go)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the store and sets its BalanceChangedAction to CoinRefresh, replacing any earlier
        /// handler. Balance changes in the store then update this popup and reach
        /// CoinRefreshAction.
        /// </summary>
        private void OnCoinAddRelease(UnityEngine.GameObject go)
        {
            StorePop.Instance.Show(false);
            StorePop.Instance.BalanceChangedAction = new Action(this.CoinRefresh);
        }

        private void OnGetRelease(UnityEngine.GameObject go)
        {
            // Takes the element on the current page from the filtered list that Intial built.
            PropInGameEle ele = this.curPropInGameEleList[this.curIndex];
            if (ele == null)
            {
                return;
            }
            // Prices are indexed by the prop's Index minus one, so Index 1 uses entry 0 and Index
            // 12 uses entry 11.
            int price = GameConfig.proTakePriceInGame[ele.Index - 1];
            // With too few coins, only the tip popup opens. Nothing is deducted and this popup
            // stays open.
            if (PlayerData.Instance.Coins < price)
            {
                TipsPop.Instance.Show(true);
            }
            else
            {
                // Coins are deducted before the spend is reported, so the tracker gets the new
                // balance. Its label is the scene name, then "UseProp", then the index.
                PlayerData.Instance.Coins -= price;
                AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, price, PlayerData.Instance.Coins, SaveGameConfig.SceneName + "UseProp" + ele.Index);
                this.CoinRefresh();
                if (this.PropBuyAction != null)
                {
                    this.PropBuyAction(ele.Index);
                }
                // Player data is saved after the buy callback runs. Close then re-enables the game
                // page.
                GameRoot.Instance.DataSave("PlayerData");
                this.Close();
            }
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
