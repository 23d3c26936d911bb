/*
 * Builds and runs the screen shown before a level, where the player loads boosters into up to six
 * top slots and then starts an endless, classic or save-mode level. Initialize creates the widgets
 * once, through the lazily built singleton. Intial must then be called for each level: it picks
 * the scene data, hides tiles the mode or level cannot use, locks or unlocks slots, reloads the
 * props taken last time and chooses the music. Tapping a middle tile calls PropSelect, which fills
 * a slot, and RefreshCoin then compares the pending cost with PlayerData coins. Play charges coins
 * per loaded prop and opens the game page: at once for endless, and for the other modes after a
 * flying-heart animation that Update drives and that spends one physical value.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Component.Page {

    /// <summary>
    /// Most methods branch on CurSceneData.SceneName against PlayingData.SceneName, the five
    /// ClassicGameConfig.SceneName entries and SaveGameConfig.SceneName. A name that matches none
    /// of these makes those branches do nothing.
    /// </summary>
    public class ChosePropertyPage : PageBase{

        #region property
        /// <summary>
        /// Built on first access: a new child GameObject under the first UIRoot gets this
        /// component, and Initialize runs once. Later reads return the cached page. Intial is not
        /// called here, so callers must call it before the page shows any level.
        /// </summary>
        public static ChosePropertyPage Instance {
            get {
                if (_instance != null) {
                    return _instance;
                }
                _instance = Extension.AddGo(UIRoot.list[0].gameObject, "ChosePropertyPage", "UI").AddComponent<ChosePropertyPage>();
                _instance.Initialize();
                return _instance;
            }
        }
        #endregion

        #region autoads
        /// <summary>
        /// Counts delayed-ad chances. Being static, it survives hiding and re-showing the page, and
        /// ShowInterstitialAd takes it modulo GameRoot.PropAdInterval.
        /// </summary>
        private static int _popupCount;
        /// <summary>
        /// Armed by Show(true). Disarmed by a press on Play, by an open popup, by the running play
        /// animation, or once the delayed ad has been tried. Update reads it every frame.
        /// </summary>
        private static bool _adEnabled;
        /// <summary>
        /// RealTime.time at the latest Show(true); Update compares the real time elapsed since then
        /// with GameRoot.PropAdDelay.
        /// </summary>
        private static float _adDelayStartTime;
        #endregion

        private static ChosePropertyPage _instance;

        /// <summary>
        /// Scene of the level being prepared. Intial sets it, and nearly every handler branches on
        /// its SceneName, so it must be set before the page is shown.
        /// </summary>
        public SceneData CurSceneData;
        /// <summary>
        /// Level within that scene; its LevelSerial is handed to the classic or save game page when
        /// play starts.
        /// </summary>
        public SceneLevelData CurSceneLevelData;
        public LevelData CurLevelData;
        /// <summary>
        /// Save-mode level contents, read to decide which of props 10, 11, 8 and 9 are usable on
        /// this level.
        /// </summary>
        public SaveLevelData CurSaveLevelData;
        /// <summary>
        /// Prop numbers that Intial judges unusable for the current mode or level. In save mode
        /// they are stripped from the remembered take list so they are not loaded again.
        /// </summary>
        public List<int> UselessProp;
        /// <summary>
        /// Coins left after subtracting the pending cost of loaded props. RefreshCoin keeps it
        /// current, and a negative value makes it re-set the slots.
        /// </summary>
        public int nowCoin;

        #region coin ele
        /// <summary>
        /// Shows coins net of pending props. Its tarNumber is read by PropSelect as the spendable
        /// amount and is passed on to the physical value popup.
        /// </summary>
        private NumberEle coinNumberEle;
        private GameObject coinAddGo;
        private ButtonEle btnCoinAdd;
        #endregion

        #region physicals ele
        /// <summary>
        /// Shows the PlayerData physical values that classic and save levels spend on start.
        /// </summary>
        private NumberEle physicalValuesNumberEle;
        private GameObject physicalValuesAddGo;
        private ButtonEle btnphysicalValuesAdd;
        private TintAlphaEle tintAlphaEle;
        #endregion

        #region consume res ele
        /// <summary>
        /// Shows the total coin cost of every unit loaded in unlocked slots.
        /// </summary>
        private NumberEle coinCostNumberEle;
        #endregion

        #region props
        //up prop
        private List<int> PropSlotUnlocked;
        /// <summary>
        /// Prop numbers to load on entry, taken from the per-mode takePros list that the play path
        /// fills with one entry per unit bought.
        /// </summary>
        private List<int> PropTake;
        private GameObject topGo;
        /// <summary>
        /// Six PropUpEle slots in creation order, with Index 1..6 matched against PropSlotUnlocked.
        /// PropUpRefresh moves them on screen but never reorders this list.
        /// </summary>
        private List<GameObject> topItemList;
        private UIPanel topPanel;
        /// <summary>
        /// Layout cursor for the slots: it starts at x -160 and steps by topItemWidth, so six slots
        /// sit at -160, -20, 120, 260, 400 and 540.
        /// </summary>
        private Vector3 topItemLeftPosition;
        private float topItemWidth;
        private GameObject middleGo;
        /// <summary>
        /// Tiles in creation order 7, 10, 11, 8, 9, 12, 2, 6, 4, 3, 5, 1, then the coming-soon
        /// tile. IntialPropEnable walks this order when it packs the visible tiles.
        /// </summary>
        private List<GameObject> middleItemList;
        /// <summary>
        /// One field per middle tile, suffixed with the prop number it sells; _0 is the coming-soon
        /// tile.
        /// </summary>
        private PropDownEle propDownEle_7;
        private PropDownEle propDownEle_10;
        private PropDownEle propDownEle_11;
        private PropDownEle propDownEle_8;
        private PropDownEle propDownEle_9;
        private PropDownEle propDownEle_12;
        private PropDownEle propDownEle_2;
        private PropDownEle propDownEle_6;
        private PropDownEle propDownEle_4;
        private PropDownEle propDownEle_3;
        private PropDownEle propDownEle_5;
        private PropDownEle propDownEle_1;
        private PropDownEle propDownEle_0;
        //middle prop
        private UIPanel middlPanel;
        private Vector3 middleItemLeftPosition;
        private float middleItemWidth;
        //tip
        private UILabel tipLabel;
        #endregion

        #region button
        private ButtonEle btnRole;
        private ButtonEle btnPlay;
        #endregion

        #region xin xin
        /// <summary>
        /// Heart sprite flown along the Vector2s curve after Play in classic and save modes; it
        /// stays hidden at all other times.
        /// </summary>
        private UI2DSprite flyHeart;
        #endregion

        #region play
        /// <summary>
        /// Scales how fast toPlayTime grows each frame; Intial resets it to 0.05.
        /// </summary>
        private float toPlayAddSpeed = 0.05f;
        private GameObject delayGo;
        /// <summary>
        /// True while the heart animation runs. It blocks the delayed ad and makes Update call
        /// PlayRedusePowerEffect.
        /// </summary>
        private bool _toPlay;
        /// <summary>
        /// Curve parameter passed to BezierHelper.AAA. The animation ends and the game starts once
        /// it reaches 1.2.
        /// </summary>
        private float toPlayTime;
        /// <summary>
        /// Seconds summed since the animation began. It is scaled and added to toPlayTime each
        /// frame, so the step grows and the heart speeds up.
        /// </summary>
        private float toPlayRiseTime;
        /// <summary>
        /// Makes sure the physical value is decremented only once per flight.
        /// </summary>
        private bool toPlaySetPow;
        #endregion

        #region ito fly
        /// <summary>
        /// Control points for the heart's flight, filled in Initialize as Vector2 values that
        /// convert to Vector3 with z 0. They run from near the heart icon (72, 266) down to (-13,
        /// -262) near the bottom of the page.
        /// </summary>
        private List<Vector3> Vector2s = new List<Vector3>();
        #endregion

        /// <summary>
        /// Creates every widget once, with positions in local pixels relative to this page. It
        /// reads PlayerData coins and physical values only as starting display values, which Intial
        /// overwrites for each level.
        /// </summary>
        public override void Initialize(){
            base.Initialize();

            var bg = Extension.AddUISprite(gameObject, "bg", "Background", "takeyourboosts_bg");
            var bgTitle = Extension.AddUISprite(gameObject, "bgTitle", "Protack", "takeyourboosts_1", 0, new Vector2(0, 329.6f));
            var coins2DSprite = Extension.AddUISprite(gameObject, "coins2DSprite", "Protack", "coins", 0, new Vector2(-115.5f, 266.4f));
            var heart2DSprite = Extension.AddUISprite(gameObject, "heart2DSprite", "Protack", "heart", 0, new Vector2(116.6f, 266.4f));
            var cost2DSprite = Extension.AddUISprite(gameObject, "cost2DSprite", "Protack", "cost", 0, new Vector2(110.2f, 59.5f));

            var coinGo = Extension.AddGo(gameObject, "coinGo", string.Empty);
            coinGo.transform.localPosition = new Vector3(-98, 267, 0);
            coinNumberEle = Extension.AddGo(coinGo, "coinLabel").AddComponent<NumberEle>();
            coinNumberEle.Initialize();
            coinNumberEle.transform.localPosition = new Vector3(-14, -6, 0);
            coinNumberEle.numberLabel.trueTypeFont = Res.Arial;
            coinNumberEle.numberLabel.fontSize = 28;
            coinNumberEle.numberLabel.color = new Color(1f, 0.90196f, 0f);
            coinNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            coinNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
            coinNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
            // Starting display only; Intial and RefreshCoin replace both this figure and nowCoin.
            coinNumberEle.SetNumber(PlayerData.Instance.Coins);
            nowCoin = PlayerData.Instance.Coins;

            coinAddGo = Extension.AddGo(coinGo, "coinAddGo");
            btnCoinAdd = coinAddGo.AddComponent<ButtonEle>();
            btnCoinAdd.Initialize(2, new Vector2(65, 0), Res.SpriteGet("Protack", "btn_add"),
            Res.SpriteGet("Protack", "btn_add_on"));
            // Opens the store; see OnCoinAddRelease for how purchases flow back into the counters.
            btnCoinAdd.OnRelease += OnCoinAddRelease;

            var physicalValuesGo = Extension.AddGo(gameObject, "PhysicalValuesGo");
            physicalValuesGo.transform.localPosition = new Vector3(126.9f, 267, 0);
            physicalValuesNumberEle = Extension.AddGo(physicalValuesGo, "physicalValuesNumberEle").AddComponent<NumberEle>();
            physicalValuesNumberEle.Initialize();
            physicalValuesNumberEle.transform.localPosition = new Vector3(-6.28f, -5.4f, 0);
            physicalValuesNumberEle.numberLabel.trueTypeFont = Res.Arial;
            physicalValuesNumberEle.numberLabel.fontSize = 28;
            physicalValuesNumberEle.numberLabel.color = new Color(1f, 0.90196f, 0f);
            physicalValuesNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            physicalValuesNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
            physicalValuesNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
            physicalValuesNumberEle.SetNumber(PlayerData.Instance.PhysicalValues);

            physicalValuesAddGo = Extension.AddGo(physicalValuesGo, "physicalValuesAddGo");
            btnphysicalValuesAdd = physicalValuesAddGo.AddComponent<ButtonEle>();

            btnphysicalValuesAdd.Initialize(16, new Vector2(49.99f, 0), Res.SpriteGet("Protack", "btn_add"),
            Res.SpriteGet("Protack", "btn_add_on"));
            // PhysicalValuesRefresh greys this button out at 5 or more, and the handler ignores
            // taps at that level too.
            btnphysicalValuesAdd.OnRelease += OnPhysicalValuesAddRelease;

            // Glow behind the physical value counter, off at start; PhysicalValuesRefresh turns it
            // on when the value is 0 or less.
            tintAlphaEle = Extension.AddGo(physicalValuesGo, "tintAlphaEle").AddComponent<TintAlphaEle>();
            tintAlphaEle.Initialize(Res.SpriteGet("TRoot", "power_glow"), 18, 1.8f);
            tintAlphaEle.transform.localPosition = new Vector3(-4.5f, -1.7f, 0);
            tintAlphaEle.IsTintAlpha = false;

            //coin cost
            coinCostNumberEle = Extension.AddGo(bg.gameObject, "coinCostLabel").AddComponent<NumberEle>();
            coinCostNumberEle.Initialize();
            coinCostNumberEle.transform.localPosition = new Vector3(162, 56, 0);
            coinCostNumberEle.numberLabel.trueTypeFont = Res.Arial;
            coinCostNumberEle.numberLabel.fontSize = 28;
            coinCostNumberEle.numberLabel.color = new Color(1f, 0.90196f, 0f);
            coinCostNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            coinCostNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
            coinCostNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
            // Pending cost starts at zero; RefreshCoin sets it from the loaded slots.
            coinCostNumberEle.SetNumber(0);

            //unlock
            PropSlotUnlocked = new List<int>();
            //up
            topGo = Extension.AddGo(bg.gameObject, "topPanel");
            topGo.transform.localPosition = new Vector3(0, 158, 0);
            // Horizontal scroll view of 480 by 160, so slots beyond the visible width can be
            // dragged into view.
            topPanel = Extension.AddScrollView(topGo, new Vector2(480, 160), 6);
            topPanel.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Horizontal;
            topItemList = new List<GameObject>();
            topItemLeftPosition = new Vector3(-160, 0, 0);
            topItemWidth = 140;
            // Six slots with Index 1..6. Each routes its callbacks back to this page: Select to
            // PropUnSelect, which only refreshes coins; UnlockAction to PropUpRefresh, which
            // re-packs the slots; CoinRefreshAction to RefreshCoin.
            for (int i = 0; i < 6; i++){
                var propupEle = (Extension.AddGo(topPanel.gameObject, "item").AddComponent<PropUpEle>());
                propupEle.Initialize();
                propupEle.Index = (i + 1);
                propupEle.Select = PropUnSelect;
                propupEle.UnlockAction = PropUpRefresh;
                propupEle.CoinRefreshAction = RefreshCoin;
                propupEle.transform.localPosition = topItemLeftPosition;
                topItemList.Add(propupEle.gameObject);
                topItemLeftPosition += new Vector3(topItemWidth, 0, 0);
            }
            //label
            tipLabel = Extension.AddTTLabel(bg.gameObject, "tipLabel",
                Res.Arial, 22, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
                UIWidget.Pivot.Center);
            tipLabel.spacingX = 1;
            tipLabel.spacingY = 4;
            tipLabel.color = Color.white;
            tipLabel.fontStyle = FontStyle.Bold;
            tipLabel.effectStyle = UILabel.Effect.Outline8;
            tipLabel.effectColor = new Color(0.270588f, 0.643137f, 0.843137f);
            tipLabel.pivot = UIWidget.Pivot.Left;
            // With a left pivot, x -229 starts the text near the left edge of the 480-wide panels.
            tipLabel.transform.localPosition = new Vector3(-221 - 8, -11, 0);
            // Default tip, which stays until a player tap in PropSelect replaces it.
            tipLabel.text = Res.WordsGet("words_2", "Tips_ChoosePro");
            //not up
            middleGo = Extension.AddGo(bg.gameObject, "middlePanel");
            middleGo.transform.localPosition = new Vector3(0, -118, 0);
            // Second horizontal scroll view with the same size for the tiles that sell props.
            middlPanel = Extension.AddScrollView(middleGo, new Vector2(480, 160), 6);
            middlPanel.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Horizontal;
            middleItemList = new List<GameObject>();
            middleItemLeftPosition = new Vector3(-160, 0, 0);
            middleItemWidth = 140;

            // Every middle tile follows the same steps. It sets its prop number, takes its price
            // from GameConfig.proTakePrice at Index - 1 (prop 7 reads element 6), sets its sprite,
            // routes taps to PropSelect and is placed at the next x. IntialPropEnable re-lays out
            // these positions for each level.
            propDownEle_7 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_7.Initial();
            propDownEle_7.Index = 7;
            propDownEle_7.CoinCost = GameConfig.proTakePrice[propDownEle_7.Index - 1];
            propDownEle_7.SetSprite(Res.SpriteGet("Protack", "btn_removesame1"));

            //add select func
            propDownEle_7.Select = PropSelect;
            propDownEle_7.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_7.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            propDownEle_10 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_10.Initial();
            propDownEle_10.Index = 10;
            propDownEle_10.CoinCost = GameConfig.proTakePrice[propDownEle_10.Index - 1];
            propDownEle_10.SetSprite(Res.SpriteGet("Protack", "btn_prevent_autoshoot1"));

            //add select func
            propDownEle_10.Select = PropSelect;
            propDownEle_10.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_10.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            propDownEle_11 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_11.Initial();
            propDownEle_11.Index = 11;
            propDownEle_11.CoinCost = GameConfig.proTakePrice[propDownEle_11.Index - 1];
            propDownEle_11.SetSprite(Res.SpriteGet("Protack", "btn_prevent_water1"));

            //add select func
            propDownEle_11.Select = PropSelect;
            propDownEle_11.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_11.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            propDownEle_8 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_8.Initial();
            propDownEle_8.Index = 8;
            propDownEle_8.CoinCost = GameConfig.proTakePrice[propDownEle_8.Index - 1];
            propDownEle_8.SetSprite(Res.SpriteGet("Protack", "btn_prevent_toxic1"));

            //add select func
            propDownEle_8.Select = PropSelect;
            propDownEle_8.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_8.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            propDownEle_9 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_9.Initial();
            propDownEle_9.Index = 9;
            propDownEle_9.CoinCost = GameConfig.proTakePrice[propDownEle_9.Index - 1];
            propDownEle_9.SetSprite(Res.SpriteGet("Protack", "btn_prevent_toxicplus1"));

            //add select func
            propDownEle_9.Select = PropSelect;
            propDownEle_9.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_9.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            propDownEle_12 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_12.Initial();
            propDownEle_12.Index = 12;
            propDownEle_12.CoinCost = GameConfig.proTakePrice[propDownEle_12.Index - 1];
            propDownEle_12.SetSprite(Res.SpriteGet("Protack", "btn_add_shoot_count1"));

            //add select func
            propDownEle_12.Select = PropSelect;
            propDownEle_12.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_12.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);

            // Props 2, 6, 4, 3, 5 and 1 come after the mode-specific tiles. Endless and classic
            // modes hide all six tiles created above this one.
            propDownEle_2 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_2.Initial();
            propDownEle_2.Index = 2;
            propDownEle_2.CoinCost = GameConfig.proTakePrice[propDownEle_2.Index - 1];
            propDownEle_2.SetSprite(Res.SpriteGet("Protack", "btn_line1"));

            //add select func
            propDownEle_2.Select = PropSelect;
            propDownEle_2.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_2.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            propDownEle_6 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_6.Initial();
            propDownEle_6.Index = 6;
            propDownEle_6.CoinCost = GameConfig.proTakePrice[propDownEle_6.Index - 1];
            propDownEle_6.SetSprite(Res.SpriteGet("Protack", "btn_3swap1"));
            //add select func
            propDownEle_6.Select = PropSelect;
            propDownEle_6.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_6.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            propDownEle_4 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_4.Initial();
            propDownEle_4.Index = 4;
            propDownEle_4.CoinCost = GameConfig.proTakePrice[propDownEle_4.Index - 1];
            propDownEle_4.SetSprite(Res.SpriteGet("Protack", "btn_lightning1"));
            //add select func
            propDownEle_4.Select = PropSelect;
            propDownEle_4.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_4.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            propDownEle_3 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_3.Initial();
            propDownEle_3.Index = 3;
            propDownEle_3.CoinCost = GameConfig.proTakePrice[propDownEle_3.Index - 1];
            propDownEle_3.SetSprite(Res.SpriteGet("Protack", "btn_baida1"));
            //add select func
            propDownEle_3.Select = PropSelect;
            propDownEle_3.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_3.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            propDownEle_5 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_5.Initial();
            propDownEle_5.Index = 5;
            propDownEle_5.CoinCost = GameConfig.proTakePrice[propDownEle_5.Index - 1];
            propDownEle_5.SetSprite(Res.SpriteGet("Protack", "btn_ironball1"));
            //add select func
            propDownEle_5.Select = PropSelect;
            propDownEle_5.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_5.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            propDownEle_1 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_1.Initial();
            propDownEle_1.Index = 1;
            propDownEle_1.CoinCost = GameConfig.proTakePrice[propDownEle_1.Index - 1];
            propDownEle_1.SetSprite(Res.SpriteGet("Protack", "btn_boom1"));
            //add select func
            propDownEle_1.Select = PropSelect;
            propDownEle_1.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_1.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);


            // Coming-soon tile with Index -1 and CoinCost -1. If its Select passes -1, PropSelect
            // returns at once because the index is below 1.
            propDownEle_0 = Extension.AddGo(middlPanel.gameObject, "item").AddComponent<PropDownEle>();
            propDownEle_0.Initial();
            propDownEle_0.Index = -1;
            propDownEle_0.CoinCost = -1;
            propDownEle_0.SetSprite(Res.SpriteGet("Protack", "btn_comingsoon1", true));
            //add select func
            propDownEle_0.Select = PropSelect;
            propDownEle_0.transform.localPosition = middleItemLeftPosition;
            middleItemList.Add(propDownEle_0.gameObject);
            middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);
            //role
            btnRole = Extension.AddGo(gameObject, "btnRole").AddComponent<ButtonEle>();
            btnRole.Initialize(2, new Vector2(145, -261), Res.SpriteGet("Protack", "btn_changerole"));
            btnRole.OnRelease += OnRoleRelease;

            // Badge on the role button, flagged as new, scaled by 1.4 and shifted right.
            var chosePropNew = Extension.AddGo(btnRole.gameObject, "New").AddComponent<NewEle>();
            chosePropNew.Initialize(new Vector3(22, 20, 0));
            chosePropNew.IsNew = true;
            chosePropNew.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
            chosePropNew.gameObject.transform.localPosition = new Vector3(17, 0, 0);
            //play
            btnPlay = Extension.AddGo(gameObject, "btnPlay").AddComponent<ButtonEle>();
            btnPlay.Initialize(2, new Vector2(-81, -261), Res.SpriteGet("Protack", "btn_play3"));
            // A press on Play disarms the delayed ad, and the release then starts the game or the
            // heart flight.
            btnPlay.OnPress += OnAdDisable;
            btnPlay.OnRelease += OnPlayRelease;

            // Own panel at depth 9, so NGUI draws the flying heart above panels of lower depth.
            var flyHeartPanel = Extension.AddGo(gameObject, "flyHeartPanel").AddComponent<UIPanel>();
            flyHeartPanel.depth = 9;
            flyHeart = Extension.AddUISprite(flyHeartPanel.gameObject, "flyHeart", "TRoot", "tili_1");
            flyHeart.transform.localPosition = new Vector3(74, 264, 0);
            flyHeart.gameObject.SetActive(false);
            // Four points give BezierHelper.AAA a last index of 3 in PlayRedusePowerEffect.
            Vector2s.Add(new Vector2(72, 266));
            Vector2s.Add(new Vector2(-100, 122));
            Vector2s.Add(new Vector2(-150, -63));
            Vector2s.Add(new Vector2(-13f, -262));
            delayGo = Extension.AddGo(gameObject, "delayGo");
        }

        /// <summary>
        /// Prepares the page for one level and must run after Instance and before the page is used.
        /// inSceneName picks the mode, inSceneSerial the classic scene (1..5) and inLevelSerial the
        /// level (1 or more). Order matters: scene data and UselessProp come first because tile
        /// hiding, slot locking and reloading read them, and PropUpRefresh runs last so slots are
        /// packed after their lock state is set.
        /// </summary>
        public void Intial(string inSceneName, int inSceneSerial, int inLevelSerial){
            // Endless: a fresh SceneData holding only the name, with the six mode-specific props
            // 7, 10, 11, 8, 9 and 12 marked unusable.
            if (inSceneName == PlayingData.SceneName){
                CurSceneData = new SceneData();
                CurSceneData.SceneName = PlayingData.SceneName;
                UselessProp = new List<int>();
                UselessProp.Add(7);
                UselessProp.Add(10);
                UselessProp.Add(11);
                UselessProp.Add(8);
                UselessProp.Add(9);
                UselessProp.Add(12);
            } else if (inSceneName == ClassicGameConfig.SceneName[0]
                || inSceneName == ClassicGameConfig.SceneName[1]
                || inSceneName == ClassicGameConfig.SceneName[2]
                || inSceneName == ClassicGameConfig.SceneName[3]
                || inSceneName == ClassicGameConfig.SceneName[4]
                ){
                ClassicGameData.Instance.SceneDataUnlockRefresh();
                // A serial outside 1..5 leaves CurSceneData as it was from the previous call.
                if (inSceneSerial >= 1 && inSceneSerial <= 5){
                    CurSceneData = ClassicGameData.Instance.SceneDataGet(inSceneSerial);
                }
                UselessProp = new List<int>();
                UselessProp.Add(7);
                UselessProp.Add(10);
                UselessProp.Add(11);
                UselessProp.Add(8);
                UselessProp.Add(9);
                UselessProp.Add(12);
            } else if (inSceneName == SaveGameConfig.SceneName){
                // Save mode shares one SceneData; which props are usable is decided per level
                // below.
                CurSceneData = SaveGameData.Instance.SceneData_Save;
            }

            // Level data loads only with a scene and a level serial of 1 or more; otherwise
            // CurSceneLevelData keeps its earlier value.
            if (CurSceneData != null && inLevelSerial >= 1){
                CurSceneLevelData = CurSceneData.SceneLevelDataGet(inLevelSerial);

                if (inSceneName == SaveGameConfig.SceneName){
                    CurSaveLevelData = SaveSceneLevelData.Instance.LevelDataGet(CurSceneData.SceneSerial,
                        CurSceneLevelData.LevelSerial);
                    // Rebuilt from the level's contents. Each of props 10, 11, 8 and 9 becomes
                    // unusable when the level lacks the bubble kind HasKind or HasToxic checks for
                    // it. Props 7 and 12 stay usable in save mode.
                    UselessProp = new List<int>();
                    if (SaveGameConfig.HasKind(CurSaveLevelData, BubbleKind.AutoShoot) == false){
                        UselessProp.Add(10);
                    }
                    if (SaveGameConfig.HasKind(CurSaveLevelData, BubbleKind.Sponge) == false){
                        UselessProp.Add(11);
                    }
                    if (SaveGameConfig.HasToxic(CurSaveLevelData) == false){
                        UselessProp.Add(8);
                    }
                    if (SaveGameConfig.HasKind(CurSaveLevelData, BubbleKind.ToxicPlus) == false){
                        UselessProp.Add(9);
                    }
                }
            }

            //prop can disable ? 
            IntialPropEnable();

            // Open slots: endless uses the shared PropSlotData list, while classic and save use
            // the list held on the scene data.
            if (CurSceneData.SceneName == PlayingData.SceneName){
                PropSlotUnlocked = PropSlotData.Instance.EndLessPropSlotUnlocked;
            } else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[1]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[2]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[3]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[4]
                ){
                PropSlotUnlocked = CurSceneData.PropSlotUnlocked;
            } else if (CurSceneData.SceneName == SaveGameConfig.SceneName){
                PropSlotUnlocked = CurSceneData.PropSlotUnlocked;
            }

            // Sets each slot's lock state by checking whether its Index 1..6 is in
            // PropSlotUnlocked.
            for (int i = 0; i < topItemList.Count; i++){
                var goItem = topItemList[i];
                var propUpEle = goItem.GetComponent<PropUpEle>();
                if (PropSlotUnlocked.Contains(propUpEle.Index)){
                    propUpEle.SetUnlock(CurSceneData);
                } else{
                    propUpEle.Setlock(CurSceneData);
                }
            }

            // Uses SetNumber rather than tarNumber, so both counters start from fresh values for
            // the new level.
            nowCoin = PlayerData.Instance.Coins;
            coinNumberEle.SetNumber(nowCoin);
            coinCostNumberEle.SetNumber(0);

            PhysicalValuesRefresh();
            // Registers the refresh as the popup's callback, so buying physical values there
            // updates this page's counter, button and coins.
            TipsPhysicalValuePop.Instance.PhysicalValueRefreshAction = PhysicalValuesRefresh;

            //take prop
            if (CurSceneData.SceneName == PlayingData.SceneName){
                // PropTake is the list remembered from the last start in this mode; OnPlayRelease
                // or ToPlayGame refill it with one entry per unit.
                PropTake = EndlessGameConfig.takePros;
            } else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[1]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[2]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[3]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[4]
                ){
                PropTake = ClassicGameConfig.takePros;
            } else if (CurSceneData.SceneName == SaveGameConfig.SceneName){
                PropTake = SaveGameConfig.takePros;
                // Walks backwards so RemoveAt does not shift entries not yet visited. For example,
                // [10, 2, 11] with 10 and 11 unusable removes index 2 and then index 0, leaving
                // [2].
                for (var i = PropTake.Count - 1; i >= 0; i--){
                    if (UselessProp.Contains(PropTake[i])){
                        PropTake.RemoveAt(i);
                    }
                }
            }

            // Reloads only when coins strictly exceed the whole list's price. If the list [1, 4]
            // were priced 100 and 150, 250 coins would load nothing and 251 would load both. With
            // auto true, PropSelect skips the tip, the price check and the per-slot cap.
            var needTakePrice = 0;
            if (PropTake != null && PropTake.Count > 0){
                for (var i = 0; i < PropTake.Count; i++){
                    needTakePrice += GameConfig.proTakePrice[(PropTake[i] - 1)];
                }
                if (PlayerData.Instance.Coins > needTakePrice){
                    for (var i = 0; i < PropTake.Count; i++){
                        PropSelect(PropTake[i], true);
                    }
                }
            }


            // Scroll views go back to their start, so the first slots and tiles are in view.
            topPanel.GetComponent<UIScrollView>().ResetPosition();
            middlPanel.GetComponent<UIScrollView>().ResetPosition();
            // Clears heart animation state left from the previous visit, so Update does not resume
            // an old flight.
            _toPlay = false;
            toPlayTime = 0;
            toPlayAddSpeed = 0.05f;
            toPlayRiseTime = 0;
            toPlaySetPow = false;

            if (CurSceneData.SceneName == PlayingData.SceneName){
                // Endless keeps btn_play3; the other modes show btn_play1, and the heart animation
                // later swaps in btn_play2.
                btnPlay.Sprite = Res.SpriteGet("Protack", "btn_play3");
            } else{
                btnPlay.Sprite = Res.SpriteGet("Protack", "btn_play1");
            }

            //bg music
            if (CommonSetting.Instance.IsMusic){
                // Enum.Parse throws ArgumentException when the selected scene's Name is not a
                // SceneType member. Default scenes pick music by mode, and endless sets nothing
                // here, keeping the current BgClipGame. Every other scene type uses one shared
                // clip.
                var sceneType = (SceneType)Enum.Parse(typeof(SceneType), RoleBatteryData.Instance.SceneSelected.Name);
                if (sceneType == SceneType.Default){
                    if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[1]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[2]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[3]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[4]
                    ){
                        GameRoot.Instance.BgClipGame = Res.AudioClips["background1"];
                    } else if (CurSceneData.SceneName == SaveGameConfig.SceneName){
                        GameRoot.Instance.BgClipGame = Res.AudioClips["sr_background"];
                    }
                } else{
                    GameRoot.Instance.BgClipGame = Res.AudioClips["back_Christmas"];
                }
                // Restarts playback only when the clip changes, so returning to this page does not
                // restart a track that is already playing.
                if (GameRoot.Instance.BgMusic.clip != GameRoot.Instance.BgClipGame){
                    GameRoot.Instance.BgMusic.clip = GameRoot.Instance.BgClipGame;
                    GameRoot.Instance.BgMusic.loop = true;
                    GameRoot.Instance.BgMusic.Play();
                }
            }

            // Packs the slots now that their lock states were set above.
            PropUpRefresh();
        }

        /// <summary>
        /// Shows or hides middle tiles for the current mode and packs the visible ones left to
        /// right from x -160 in steps of 140, in middleItemList order. Hidden tiles are deactivated
        /// and parked at y -800. In endless and classic modes the visible order is 2, 6, 4, 3, 5, 1
        /// and coming soon, at x -160 through 680. Save mode reads CurSaveLevelData, so Intial must
        /// load it first.
        /// </summary>
        public void IntialPropEnable(){
            if (CurSceneData.SceneName == PlayingData.SceneName){
                middleItemLeftPosition = new Vector3(-160, 0, 0);
                middleItemWidth = 140;
                for (int i = 0; i < middleItemList.Count; i++){
                    var goItem = middleItemList[i];
                    var propDowmEle = goItem.GetComponent<PropDownEle>();
                    if (propDowmEle.Index == 7){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 10){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 11){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 8){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 9){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 12){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else{
                        goItem.gameObject.SetActive(true);
                        propDowmEle.transform.localPosition = middleItemLeftPosition;
                        middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);
                    }
                }
            } else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[1]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[2]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[3]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[4]
                ){
                middleItemLeftPosition = new Vector3(-160, 0, 0);
                middleItemWidth = 140;
                for (int i = 0; i < middleItemList.Count; i++){
                    var goItem = middleItemList[i];
                    var propDowmEle = goItem.GetComponent<PropDownEle>();
                    if (propDowmEle.Index == 7){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 10){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 11){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 8){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 9){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 12){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else {
                        goItem.gameObject.SetActive(true);
                        propDowmEle.transform.localPosition = middleItemLeftPosition;
                        middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);
                    }
                }
            } else if (CurSceneData.SceneName == SaveGameConfig.SceneName){
                middleItemLeftPosition = new Vector3(-160, 0, 0);
                middleItemWidth = 140;
                for (int i = 0; i < middleItemList.Count; i++){
                    var goItem = middleItemList[i];
                    var propDowmEle = goItem.GetComponent<PropDownEle>();
                    // Applies the same rules that built UselessProp in Intial, checked again tile
                    // by tile; tiles 7 and 12 fall through to the visible branch.
                    if (propDowmEle.Index == 10 &&
                        SaveGameConfig.HasKind(CurSaveLevelData, BubbleKind.AutoShoot) == false){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 11 &&
                               SaveGameConfig.HasKind(CurSaveLevelData, BubbleKind.Sponge) == false){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 8 && SaveGameConfig.HasToxic(CurSaveLevelData) == false){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else if (propDowmEle.Index == 9 &&
                               SaveGameConfig.HasKind(CurSaveLevelData, BubbleKind.ToxicPlus) == false){
                        goItem.gameObject.SetActive(false);
                        propDowmEle.transform.localPosition = new Vector3(0, -800f, 0);
                    } else{
                        goItem.gameObject.SetActive(true);
                        propDowmEle.transform.localPosition = middleItemLeftPosition;
                        middleItemLeftPosition += new Vector3(middleItemWidth, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Arms the delayed interstitial on every show and records when. Hiding leaves the flag as
        /// it is, and Update disarms it when a popup or the play animation is active.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly) {
                _adEnabled = true;
                _adDelayStartTime = RealTime.time;
            }
        }

        /// <summary>
        /// Goes back to the screen the player came from: home for endless, the classic level
        /// chooser re-initialised for the current scene, or the save level chooser. It does nothing
        /// unless GameRoot.Instance exists and its CurLayer is "UI". Update handles Escape the same
        /// way.
        /// </summary>
        void OnBackRelease(GameObject go){
            if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI"){
                if (CurSceneData.SceneName == PlayingData.SceneName){
                    HomePage.Instance.Show(true);
                } else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[1]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[2]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[3]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[4]
                    ){
                    ChooseClassicLevelPage.Instance.Show(true);
                    ChooseClassicLevelPage.Instance.Intial(CurSceneData.SceneSerial);
                } else if (CurSceneData.SceneName == SaveGameConfig.SceneName){
                    ChooseSaveLevelPage.Instance.Show(true);
                }
            }
        }

        /// <summary>
        /// prop position refresh
        /// </summary>
        public void PropUpRefresh(){
            // Two passes: unlocked slots first, then locked ones, each in Index order and at the
            // next 140 step from -160. Only the first locked slot glows. For example, with slots 1
            // to 3 unlocked they sit at -160, -20 and 120, slot 4 glows at 260, and slots 5 and 6
            // follow.
            topItemLeftPosition = new Vector3(-160, 0, 0);
            topItemWidth = 140;
            for (int i = 0; i < 6; i++){
                var goItem = topItemList[i];
                var propUpEle = goItem.GetComponent<PropUpEle>();
                if (!propUpEle.IsLocked){
                    propUpEle.tintAlphaEle.IsTintAlpha = false;
                    propUpEle.transform.localPosition = topItemLeftPosition;
                    topItemLeftPosition += new Vector3(topItemWidth, 0, 0);
                }
            }
            var findTintAlpha = false;
            for (int i = 0; i < 6; i++){
                var goItem = topItemList[i];
                var propUpEle = goItem.GetComponent<PropUpEle>();
                if (propUpEle.IsLocked){
                    if (!findTintAlpha){
                        findTintAlpha = true;
                        propUpEle.tintAlphaEle.IsTintAlpha = true;
                    } else{
                        propUpEle.tintAlphaEle.IsTintAlpha = false;
                    }
                    propUpEle.transform.localPosition = topItemLeftPosition;
                    topItemLeftPosition += new Vector3(topItemWidth, 0, 0);
                }
            }
        }

        /// <summary>
        /// Opens the store and points its balance callback here, so a purchase updates the coin
        /// counters on this page.
        /// </summary>
        void OnCoinAddRelease(GameObject go){
            StorePop.Instance.Show(true);
            StorePop.Instance.BalanceChangedAction = RefreshCoin;
        }

        #region physicals
        /// <summary>
        /// Shows physical values and styles the add button. At 5 or more it turns grey with no
        /// pressed sprite, effect or sound; below 5 it uses the normal sprites. A value of 0 or
        /// less turns the glow on. It ends with RefreshCoin because it also runs as the physical
        /// value popup's callback, after coins may have been spent.
        /// </summary>
        private void PhysicalValuesRefresh(){
            physicalValuesNumberEle.SetNumber(PlayerData.Instance.PhysicalValues);

            if (PlayerData.Instance.PhysicalValues >= 5){
                btnphysicalValuesAdd._autoEffect = false;
                btnphysicalValuesAdd.IsPlaySound = false;
                btnphysicalValuesAdd.Sprite = Res.SpriteGet("Protack", "btn_add_grey");
                btnphysicalValuesAdd.PressSprite = null;
            } else{
                btnphysicalValuesAdd._autoEffect = true;
                btnphysicalValuesAdd.IsPlaySound = true;
                btnphysicalValuesAdd.Sprite = Res.SpriteGet("Protack", "btn_add");
                btnphysicalValuesAdd.PressSprite = Res.SpriteGet("Protack", "btn_add_on");
            }

            if (PlayerData.Instance.PhysicalValues <= 0){
                if (!tintAlphaEle.IsTintAlpha){
                    tintAlphaEle.IsTintAlpha = true;
                }
            } else{
                if (tintAlphaEle.IsTintAlpha){
                    tintAlphaEle.IsTintAlpha = false;
                }
            }
            RefreshCoin();
        }

        void OnPhysicalValuesAddRelease(GameObject go){
            // Same limit of 5 as the greyed button. The popup receives the coin figure net of
            // pending props.
            if (PlayerData.Instance.PhysicalValues >= 5){
                return;
            }
            TipsPhysicalValuePop.Instance.CurCoins = coinNumberEle.tarNumber;
            TipsPhysicalValuePop.Instance.Show(CurSceneData.SceneName);
        }
        #endregion

        /// <summary>
        /// Ignores the index and just recomputes the totals after a slot reports a change.
        /// </summary>
        private void PropUnSelect(int index){
            RefreshCoin();
        }

        /// <summary>
        /// Loads one unit of prop index into a top slot. With auto true it comes from the reload in
        /// Intial: no tip text, no price check and no per-slot cap. With auto false it is a player
        /// tap: it shows the prop's tip, checks the price against coins net of pending props, and
        /// plays a warning sound when refused. Every path except the early returns ends in
        /// RefreshCoin.
        /// </summary>
        public void PropSelect(int index, bool auto){
            // Prop numbers 1..12 index GameConfig.proTakePrice at index - 1 below; anything else,
            // such as the coming-soon -1, stops here.
            if (index < 1 || index > 12){
                return;
            }
            if (!auto){
                switch (index) {
                    case 1:
                        // The localized texts use | as a line break, turned into a newline for the
                        // label.
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_BOMB").Replace("|", "\n");
                        break;
                    case 2:
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_LINE").Replace("|", "\n");
                        break;
                    case 3:
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_BAIDA").Replace("|", "\n");
                        break;
                    case 4:
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_LIGHTNING").Replace("|", "\n");
                        break;
                    case 5:
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_IRONBALL").Replace("|", "\n");
                        break;
                    case 6:
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_3BUBBLESWAP").Replace("|", "\n");
                        break;
                    case 7:
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_REMOVESAME").Replace("|", "\n");
                        break;
                    case 8:
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_PREVENTTOXIC").Replace("|", "\n");
                        break;
                    case 9:
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_PREVENTTOXICPLUS").Replace("|", "\n");
                        break;
                    case 10:
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_PREVENTAUTOSHOOT").Replace("|", "\n");
                        break;
                    case 11:
                        tipLabel.text = Res.WordsGet("words_1", "INFO_PROP_PREVENTWATER").Replace("|", "\n");
                        break;
                    case 12:
                        // This text is a format string, and 5 is inserted into its placeholder.
                        tipLabel.text = string.Format(Res.WordsGet("words_1", "INFO_PROP_ADD_SHOOT").Replace("|", "\n"), 5);
                        break;
                    default:
                        tipLabel.text = Res.WordsGet("words_2", "Tips_ChoosePro").Replace("|", "\n");
                        break;
                }
            }
            GameObject propDst = null;
            //find have attach
            for (int i = 0; i < topItemList.Count; i++){
                var goItem = topItemList[i];
                var propUpEle = goItem.GetComponent<PropUpEle>();
                if (!propUpEle.IsLocked && propUpEle.PropIndex == index && propUpEle.PropCount > 0){
                    propDst = goItem;
                    break;
                }
            }
            //find no attach
            if (propDst == null){
                for (int i = 0; i < topItemList.Count; i++){
                    var goItem = topItemList[i];
                    var propUpEle = goItem.GetComponent<PropUpEle>();
                    if (!propUpEle.IsLocked && propUpEle.PropCount<=0){
                        propDst = goItem;
                        break;
                    }
                }
            }
            if (propDst != null){
                //check coinenoug
                if (!auto){
                    // tarNumber already has pending costs subtracted by RefreshCoin, so this
                    // checks spendable coins. Too few opens TipsPop, whose callback refreshes the
                    // coins.
                    if (GameConfig.proTakePrice[index - 1] > Convert.ToInt32(coinNumberEle.tarNumber)){
                        TipsPop.Instance.Show(true);
                        TipsPop.Instance.CoinRefreshAction = RefreshCoin;
                    } else{
                        // Props 2, 6, 8, 9, 10 and 11 take at most one unit per slot. If the
                        // chosen slot already holds one, a warning plays and the method returns
                        // without calling RefreshCoin. Other props stack with no cap here.
                        if ((propDst.GetComponent<PropUpEle>().PropIndex == 2
                             || propDst.GetComponent<PropUpEle>().PropIndex == 6
                             || propDst.GetComponent<PropUpEle>().PropIndex == 8
                             || propDst.GetComponent<PropUpEle>().PropIndex == 9
                             || propDst.GetComponent<PropUpEle>().PropIndex == 10
                             || propDst.GetComponent<PropUpEle>().PropIndex == 11) &&
                            propDst.GetComponent<PropUpEle>().PropCount >= 1){
                            if (CommonSetting.Instance.IsSound){
                                AudioSource.PlayClipAtPoint(Res.AudioClips["waring"], gameObject.transform.position);
                            }
                            return;
                        } else{
                            if (CommonSetting.Instance.IsSound){
                                AudioSource.PlayClipAtPoint(Res.AudioClips["buy_pro"], gameObject.transform.position);
                            }
                            propDst.GetComponent<PropUpEle>().AddProp(index);                          
                        }
                    }
                } else{
                    propDst.GetComponent<PropUpEle>().AddProp(index);
                }                          
            } else{
                // No unlocked slot can take the prop, so only the warning sound plays.
                if (CommonSetting.Instance.IsSound){
                    AudioSource.PlayClipAtPoint(Res.AudioClips["waring"], gameObject.transform.position);
                }
            }
            RefreshCoin();
        }

        /// <summary>
        /// Recomputes the pending cost as price times count over unlocked, non-empty slots and
        /// shows coins minus that cost. For example, with 300 coins, slot 1 holding 2 units priced
        /// 100 and slot 2 holding 1 priced 150, the cost is 350 and the balance is -50. Every slot
        /// is then re-set through SetUnlock or Setlock from PropSlotUnlocked, as Intial does, and
        /// the totals are recomputed.
        /// </summary>
        public void RefreshCoin(){
            nowCoin = PlayerData.Instance.Coins;
            coinNumberEle.tarNumber = nowCoin;
            coinCostNumberEle.tarNumber = 0;

            // With no slots there is nothing to charge, so the counters keep full coins and zero
            // cost.
            if (topItemList == null || topItemList.Count <= 0){
                return;
            }
            var dramCoin = 0;
            for (int i = 0; i < topItemList.Count; i++){
                var goItem = topItemList[i];
                var propUpEle = goItem.GetComponent<PropUpEle>();
                if (!propUpEle.IsLocked){
                    if (propUpEle.PropIndex >= 1 || propUpEle.PropIndex <= 12){
                        if (propUpEle.PropCount > 0){
                            dramCoin += GameConfig.proTakePrice[propUpEle.PropIndex - 1] * propUpEle.PropCount;
                        }
                    }
                }
            }
            // tarNumber is updated here, while Intial uses SetNumber for its fresh values.
            coinCostNumberEle.tarNumber = dramCoin;
            nowCoin = PlayerData.Instance.Coins - dramCoin;
            coinNumberEle.tarNumber = nowCoin;
            if (nowCoin < 0){
                for (int i = 0; i < topItemList.Count; i++){
                    var goItem = topItemList[i];
                    var propUpEle = goItem.GetComponent<PropUpEle>();
                    if (PropSlotUnlocked.Contains(propUpEle.Index)){
                        propUpEle.SetUnlock(CurSceneData);
                    } else{
                        propUpEle.Setlock(CurSceneData);
                    }
                }
                RefreshCoin();
            }
        }

        /// <summary>
        /// Opens the role picker and points its coin callback here, so any spending there updates
        /// the counters.
        /// </summary>
        void OnRoleRelease(GameObject go){
            RoleBatteryPop.Instance.Show(true);
            RoleBatteryPop.Instance.CoinRefreshAction = RefreshCoin;
        }

        /// <summary>
        /// Endless starts at once. The take list is rebuilt with one entry per unit in each
        /// unlocked slot, and each unit charges the slot's PropCoinCost and is reported to
        /// AeTracker. PlayerData is then saved before the endless page shows. Classic and save need
        /// at least one physical value: without it the physical value popup opens; otherwise the
        /// heart animation starts, and ToPlayGame charges when it ends.
        /// </summary>
        void OnPlayRelease(GameObject go){
            if (CurSceneData.SceneName == PlayingData.SceneName){
                EndlessGameConfig.takePros.Clear();
                if (topItemList != null && topItemList.Count > 0){
                    for (int i = 0; i < topItemList.Count; i++){
                        var goItem = topItemList[i];
                        var propUpEle = goItem.GetComponent<PropUpEle>();
                        if (!propUpEle.IsLocked){
                            if (propUpEle.PropIndex >= 1 || propUpEle.PropIndex <= 12){
                                if (propUpEle.PropCount > 0){
                                    //reduce coin
                                    for (int j = 0; j < propUpEle.PropCount; j++){
                                        EndlessGameConfig.takePros.Add(propUpEle.PropIndex);
                                        PlayerData.Instance.Coins -= propUpEle.PropCoinCost;
                                        AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, propUpEle.PropCoinCost,
                                            PlayerData.Instance.Coins, CurSceneData.SceneName + "UseProp" + propUpEle.PropIndex);
                                    }
                                }
                            }
                        }
                    }
                }
                // Saved before the game page opens, so the coin deduction persists.
                GameRoot.Instance.DataSave("PlayerData");
                EndlessGamePage.Instance.Show(true);
            } else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[1]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[2]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[3]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[4]
                ){
                if (PlayerData.Instance.PhysicalValues < 1){
                    TipsPhysicalValuePop.Instance.CurCoins = coinNumberEle.tarNumber;
                    TipsPhysicalValuePop.Instance.Show(CurSceneData.SceneName);
                } else{
                    _toPlay = true;
                    // The heart starts at the physical value icon at normal scale;
                    // PlayRedusePowerEffect moves it from the next frame on.
                    flyHeart.transform.localPosition = new Vector3(74, 264, 0);
                    flyHeart.transform.localScale = new Vector3(1, 1, 0);
                    flyHeart.gameObject.SetActive(true);
                }
            } else if (CurSceneData.SceneName == SaveGameConfig.SceneName){
                if (PlayerData.Instance.PhysicalValues < 1){
                    TipsPhysicalValuePop.Instance.CurCoins = coinNumberEle.tarNumber;
                    TipsPhysicalValuePop.Instance.Show(CurSceneData.SceneName);
                } else {
                    _toPlay = true;
                    flyHeart.transform.localPosition = new Vector3(74, 264, 0);
                    flyHeart.transform.localScale = new Vector3(1, 1, 0);
                    flyHeart.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Charges for and records the taken props of a classic or save level, then opens the
        /// matching game page with the scene and level serial. Endless does nothing here because
        /// OnPlayRelease already started it. Runs when the heart animation ends, and needs
        /// CurSceneLevelData, so Intial must have had a level serial of 1 or more.
        /// </summary>
        public void ToPlayGame(){
            if (CurSceneData.SceneName == PlayingData.SceneName){

            } else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[1]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[2]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[3]
                || CurSceneData.SceneName == ClassicGameConfig.SceneName[4]
                ){
                // Cleared first, so the list holds exactly one entry per unit loaded for this
                // start and the next visit reloads only those.
                ClassicGameConfig.takePros.Clear();
                if (topItemList != null && topItemList.Count > 0){
                    for (int i = 0; i < topItemList.Count; i++){
                        var goItem = topItemList[i];
                        var propUpEle = goItem.GetComponent<PropUpEle>();
                        if (!propUpEle.IsLocked){
                            if (propUpEle.PropIndex >= 1 || propUpEle.PropIndex <= 12){
                                if (propUpEle.PropCount > 0){
                                    //reduce coin
                                    for (int j = 0; j < propUpEle.PropCount; j++){
                                        ClassicGameConfig.takePros.Add(propUpEle.PropIndex);
                                        PlayerData.Instance.Coins -= propUpEle.PropCoinCost;
                                        AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, propUpEle.PropCoinCost,
                                            PlayerData.Instance.Coins, CurSceneData.SceneName + "UseProp" + propUpEle.PropIndex);
                                    }
                                }
                            }
                        }
                    }
                }
                GameRoot.Instance.DataSave("PlayerData");
                // Opens with the scene serial and the level serial chosen in Intial.
                ClassicGamePage.Instance.Show(true, CurSceneData.SceneSerial, CurSceneLevelData.LevelSerial);
            } else if (CurSceneData.SceneName == SaveGameConfig.SceneName){
                // Same rebuild and per-unit charge as the classic branch, into the save-mode list.
                SaveGameConfig.takePros.Clear();
                if (topItemList != null && topItemList.Count > 0){
                    for (int i = 0; i < topItemList.Count; i++){
                        var goItem = topItemList[i];
                        var propUpEle = goItem.GetComponent<PropUpEle>();
                        if (!propUpEle.IsLocked){
                            if (propUpEle.PropIndex >= 1 || propUpEle.PropIndex <= 12){
                                if (propUpEle.PropCount > 0){
                                    //reduce coin
                                    for (int j = 0; j < propUpEle.PropCount; j++){
                                        SaveGameConfig.takePros.Add(propUpEle.PropIndex);
                                        PlayerData.Instance.Coins -= propUpEle.PropCoinCost;
                                        AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, propUpEle.PropCoinCost,
                                            PlayerData.Instance.Coins, CurSceneData.SceneName + "UseProp" + propUpEle.PropIndex);
                                    }
                                }
                            }
                        }
                    }
                }
                GameRoot.Instance.DataSave("PlayerData");
                ClassicSaveGamePage.Instance.Show(true, CurSceneData.SceneSerial, CurSceneLevelData.LevelSerial);
            }
        }

        /// <summary>
        /// Moves the heart along the curve: its position is the sum of each control point times
        /// BezierHelper.AAA(i, 3, toPlayTime), taken before toPlayTime grows. toPlayTime grows by
        /// toPlayRiseTime times 0.05, and toPlayRiseTime sums frame times, so each step is larger
        /// than the last. At a steady 60 frames per second it reaches 0.1 on frame 15 and 1.2 on
        /// frame 54.
        /// </summary>
        private void PlayRedusePowerEffect(){
            if (_toPlay){
                toPlayRiseTime += Time.deltaTime;
                flyHeart.transform.localPosition = Vector2.zero;
                for (int i = 0; i < Vector2s.Count; i++){
                    flyHeart.transform.localPosition += BezierHelper.AAA(i, Vector2s.Count - 1, toPlayTime)*
                                                        Vector2s[i];
                }
                toPlayTime += toPlayRiseTime*toPlayAddSpeed;
                // Below y -266.9 the heart snaps to (-11.8, -266.9) and grows to 1.6 scale, so it
                // holds at the bottom until the time runs out.
                if (flyHeart.transform.localPosition.y < -266.9f){
                    flyHeart.transform.localPosition = new Vector3(-11.8f, -266.9f, 0);
                    flyHeart.transform.localScale = new Vector3(1.6f, 1.6f, 0);
                }
                // At 1.2 the heart hides, the flag clears so Update stops calling this, the Play
                // sprite changes and the game opens.
                if (toPlayTime >= 1.2f){
                    flyHeart.gameObject.SetActive(false);
                    _toPlay = false;
                    btnPlay.Sprite = Res.SpriteGet("Protack", "btn_play2");
                    ToPlayGame();
                }
                // One physical value is spent once the flight reaches 0.1, and the counter shows
                // it; the flag stops further decrements in later frames.
                if (toPlayTime >= 0.1f && !toPlaySetPow){
                    toPlaySetPow = true;
                    PlayerData.Instance.PhysicalValues--;
                    physicalValuesNumberEle.SetNumber(PlayerData.Instance.PhysicalValues);
                }
            }
        }

        #region autoads
        /// <summary>
        /// Wired to a press on Play; it disarms the delayed ad for the rest of this visit.
        /// </summary>
        void OnAdDisable(GameObject go)
        {
            _adEnabled = false;
        }
        #endregion

        /// <summary>
        /// Each frame it disarms the ad while the play animation runs or any popup is open, and
        /// tries the ad once the delay has passed. It then runs the base update, advances the heart
        /// and handles Escape the same way as OnBackRelease.
        /// </summary>
        protected override void Update()
        {
            if (_adEnabled) {
                if (_toPlay || GameRoot.Instance.CurPop != null) {
                    _adEnabled = false;
                }
            }
            // For example, with PropAdDelay at 5, the ad is tried 5 real seconds after Show(true)
            // if nothing disarmed it. The flag clears first, so it is tried only once per show.
            if (_adEnabled && RealTime.time - _adDelayStartTime >= GameRoot.PropAdDelay) {
                _adEnabled = false;
                ShowInterstitialAd();
            }
            base.Update();
            if (_toPlay){
                PlayRedusePowerEffect();
            }

            // Escape goes back only while GameRoot's CurLayer is "UI", using the same per-mode
            // targets as OnBackRelease.
            if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI"){
                if (CurSceneData.SceneName == PlayingData.SceneName){
                    HomePage.Instance.Show(true);
                } else if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[1]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[2]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[3]
                    || CurSceneData.SceneName == ClassicGameConfig.SceneName[4]
                    ){
                    ChooseClassicLevelPage.Instance.Show(true);
                    ChooseClassicLevelPage.Instance.Intial(CurSceneData.SceneSerial);
                } else if (CurSceneData.SceneName == SaveGameConfig.SceneName){
                    ChooseSaveLevelPage.Instance.Show(true);
                }
            }
        }

        #region AD
        /// <summary>
        /// Counting starts only once the launch count is 3 or more. An interstitial shows on every
        /// PropAdInterval-th count: with an interval of 3, on counts 3, 6 and 9.
        /// </summary>
        void ShowInterstitialAd()
        {
            if (CommonSetting.Instance.LaunchCount >= 3) {
                _popupCount++;
                if (_popupCount % GameRoot.PropAdInterval == 0) {
                    AdHub.ShowInterstitial();
                }
            }
        }
        #endregion
    }
}
