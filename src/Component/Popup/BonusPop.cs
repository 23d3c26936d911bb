/*
 * Builds and runs a daily-bonus popup: a lazily created singleton lays out a dimmed backdrop, a
 * coin counter whose add button opens the store, seven day tiles and a claim button. Intial should
 * be called with the current day (1 to 7) before showing, so the tiles are marked and that day's
 * coin amount is loaded from GameConfig. Claiming adds the amount to PlayerData, logs it, saves,
 * and starts the tile's claim animation, which closes the popup when it reports completion. Escape
 * grants the pending amount too, and todayBonus is zeroed after each grant so a later grant adds
 * nothing.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class BonusPop : Pop
    {
        private static BonusPop _instance;

        /// <summary>
        /// The first access creates a "BonusPop" GameObject under the first UIRoot and runs
        /// Initialize once; later accesses return that same component, so at least one UIRoot must
        /// exist by then.
        /// </summary>
        public static BonusPop Instance
        {
            get
            {
                if (null != _instance)
                    return _instance;

                _instance = Extension.AddGo(UIRoot.list[0].gameObject, "BonusPop", "POP").AddComponent<BonusPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Defaults matter if Intial is never called with a valid day: claiming then targets the
        /// first tile and adds zero coins.
        /// </summary>
        private int today = 1;
        private int todayBonus = 0;
        private UI2DSprite bg;
        private NumberEle coinNumberEle;

        private GameObject coinAddGo;
        private List<GameObject> dayList;
        private Vector3 IntialPosition;
        public override void Initialize()
        {
            base.Initialize();

            var bgMask = Extension.AddUISprite(this.gameObject, "bgMask", "TRoot", "white10_10", 0, new Vector2(0f, 0f), new Vector4(2f, 2f, 2f, 2f),
               new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
            bgMask.color = new Color(0f, 0f, 0f, 0.7f);

            var bg = Extension.AddUISprite(this.gameObject, "bg", "TRoot", "common_bg", 0, new Vector2(0f, 0), new Vector4(31f, 31f, 31f, 31f),
              new Vector2(428, 399f), false);

            UI2DSprite title = Extension.AddUISprite(this.gameObject, "title", "DailyBonus", "title", 0, new Vector2(0, 228), false);
         

            GameObject coinGo = Extension.AddGo(this.gameObject, "coinGo", string.Empty);
            coinGo.transform.localPosition = new Vector3(200, -107f, 0);
            Extension.AddUISprite(coinGo, "coinSprite", "TRoot", "coins", 0, new Vector2(-101f, 265f), false);

          
            this.coinNumberEle = Extension.AddGo(coinGo, "coinLabel", string.Empty).AddComponent<NumberEle>();
            this.coinNumberEle.Initialize();
            this.coinNumberEle.transform.localPosition = new Vector3(-108.5f, 263, 0);
            this.coinNumberEle.numberLabel.trueTypeFont = Res.Arial;
            this.coinNumberEle.numberLabel.fontSize = 28;
            this.coinNumberEle.numberLabel.color = new Color(255f / 255, 230f / 255, 0);
            this.coinNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            this.coinNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
            this.coinNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
            // The counter starts at the balance read here; later updates set tarNumber instead of
            // calling SetNumber again.
            this.coinNumberEle.SetNumber(PlayerData.Instance.Coins);


            this.coinAddGo = Extension.AddGo(coinGo, "coinAddGo", string.Empty);
            ButtonEle coinAddSprite = this.coinAddGo.AddComponent<ButtonEle>();
            coinAddSprite.Initialize(2, new Vector2(-28.8f,265.7f), Res.SpriteGet("Protack", "btn_add"), Res.SpriteGet("Protack", "btn_add_on"), null, true);
            coinAddSprite.OnRelease += this.OnCoinAddRelease;


            this.dayList = new List<GameObject>();
            IntialPosition = new Vector3(-150f, 73, 0f);
            // The tiles form two rows: tiles 1 to 4 sit at x -150, -50, 50, 150 and y 73; after
            // tile 4 the position drops by 109 to y -36 and x resets to -153, so tiles 5 to 7 sit
            // at x -153, -53, 47.
            for (int i = 1; i <= 7; ++i)
            {
                var go = Extension.AddGo(this.gameObject, "day" + i.ToString(), string.Empty);
                var day = go.AddComponent<BonusEle>();
                day.Initial(i);
                go.transform.localPosition = IntialPosition;
                if(i == 4)
                {
                    IntialPosition += new Vector3(0, -109, 0f);
                    IntialPosition.x = -153;
                }
                else
                {
                    IntialPosition += new Vector3(100f, 0f, 0f);
                }
                
                this.dayList.Add(go);
            }

            // The claim button is parented to the bg sprite and placed 138 units below its centre.
            ButtonEle btnRateUs = Extension.AddGo(bg.gameObject, "btnRate", string.Empty).AddComponent<ButtonEle>();
            btnRateUs.Initialize(2, new Vector2(0f, 0), Res.SpriteGet("DailyBonus", "btn_get"), null, null, true);
            btnRateUs.transform.localPosition = new Vector3(0f, -138, 0f);
            btnRateUs.OnRelease += this.OnGetRelease;


            var getLabel = Extension.AddTTLabel(btnRateUs._backSprite.gameObject, "getLabel", Res.Arial, 28f, new Vector2(0, 0), 100,
                UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);

            getLabel.fontStyle = FontStyle.Bold;
            getLabel.effectStyle = UILabel.Effect.Shadow;
            getLabel.pivot = UIWidget.Pivot.Center;
            // Integer division makes each component 1, so the label is white.
            getLabel.color = new Color(255 / 255, 255 / 255, 255 / 255);
            getLabel.text = Res.WordsGet("words_1", "GET_BONUS");
            getLabel.transform.localPosition = new Vector3(0f, -2f, 0f);
        }

        public void Intial(int inToday)
        {
            // Out-of-range days leave today, todayBonus and the grid untouched, so claiming then
            // uses the previous day and adds whatever todayBonus already holds.
            if (inToday < 1 || inToday > 7)
                return;
            this.today = inToday;

            // The day is 1-based and the table 0-based, e.g. today 3 reads dailyBonusCoin[2]; the
            // table needs at least seven entries.
            this.todayBonus = GameConfig.dailyBonusCoin[today - 1];

            for (int i = 0; i < this.dayList.Count; ++i)
            {
                var go = this.dayList[i];
                // Every tile gets the same current day, so each BonusEle works out its own state
                // by comparing it with its own number.
                go.GetComponent<BonusEle>().Set(this.today);
            }
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
        }

        public override void Close()
        {
            base.Close();
        }

        private void OnCoinAddRelease(GameObject go)
        {
            StorePop.Instance.Show(false);
            // The callback is assigned after Show, so balance changes made in the store update
            // this popup's counter through CoinRefresh.
            StorePop.Instance.BalanceChangedAction = this.CoinRefresh;
        }

        void CoinRefresh()
        {
            this.coinNumberEle.tarNumber = PlayerData.Instance.Coins;
        }

        private void OnGetRelease(GameObject go)
        {
            // A second press adds todayBonus, which is already 0, yet still logs a zero grant and
            // calls GetBonus on the same tile again.
            PlayerData.Instance.Coins += todayBonus;
            this.coinNumberEle.tarNumber = PlayerData.Instance.Coins;
            AeTracker.GetCurrency(StoreData.COIN_CURRENCY.Name, todayBonus, PlayerData.Instance.Coins, "DailyBonus");
            dayList[today - 1].GetComponent<BonusEle>().GetBonus(today);
            // The popup closes only once the tile invokes CompleteAction, not right after the
            // press.
            dayList[today - 1].GetComponent<BonusEle>().CompleteAction = GetBonusComplete;

            // Zeroed after the grant is logged and before saving, so the saved data holds the new
            // balance and any later grant adds nothing.
            todayBonus = 0;
            GameRoot.Instance.DataSave("LoginData_PlayerData");
        }

        private void GetBonusComplete()
        {
            this.Close();
        }
        protected override void Update()
        {
            base.Update();

            // This path grants and saves the pending amount without the tile animation and without
            // calling Close here; it runs only while GameRoot.Instance.CurPop is null.
            if (Input.GetKeyDown(KeyCode.Escape) && null == GameRoot.Instance.CurPop)
            {
                PlayerData.Instance.Coins += todayBonus;
                AeTracker.GetCurrency(StoreData.COIN_CURRENCY.Name, todayBonus, PlayerData.Instance.Coins, "DailyBonus");
                todayBonus = 0;
                GameRoot.Instance.DataSave("LoginData_PlayerData");
            }
        }
    }
}
