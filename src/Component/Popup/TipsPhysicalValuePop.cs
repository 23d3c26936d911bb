/*
 * Builds and runs a modal popup that shows the player's physical value, a countdown to the next
 * point, and an offer to refill to 5 for 100 coins. Instance creates the singleton lazily, and
 * Initialize and IntialBuyMore build its widgets only once. Show records the scene name used to
 * tag the refill for tracking. The buy button either spends coins and sets the value to 5, or
 * opens the store and wires CoinRefresh so CurCoins is reloaded after a purchase. UpdateSelf calls
 * base.Update and redraws the labels about once a second while the value is below 5, firing
 * PhysicalValueRefreshAction each time.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using System;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsPhysicalValuePop : Pop
    {
        private static TipsPhysicalValuePop _instance;

        private GameObject Container;

        private GameObject BuyMoreContainer;

        private UILabel contentLabel;
        private UILabel physicalValuesLabel;
        private UILabel timeLabel;
        private UILabel coinLabel;
        private string _sceneName = string.Empty;
        public int CurCoins;

        public Action PhysicalValueRefreshAction;

        public static TipsPhysicalValuePop Instance
        {
            get
            {
                if (_instance != null) { return _instance; }
                // The popup is parented under the first UIRoot. Initialize runs here only, so
                // every later access reuses the widgets built on first access.
                _instance = UIRoot.list[0].gameObject.AddGo("TipsPhysicalValuePop", "POP").AddComponent<TipsPhysicalValuePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Countdown in seconds shared by both branches of UpdateSelf. It goes up to 60 while the
        /// value is 5 or more, and is capped at 1 while the value is below 5.
        /// </summary>
        float delay = 0;
        TimeSpan timeSpanLeft;
        public override void Initialize()
        {
            base.Initialize();
            Container = gameObject.AddGo("Container");
            IntialBuyMore();
        }

        public void IntialBuyMore()
        {
            BuyMoreContainer = Container.AddGo("BuyMore");

            // Full-screen dimming sprite sized to the root's manual resolution. It gets a click
            // trigger with an empty EventDelegate, so a click on it runs no handler.
            UI2DSprite bgMask = BuyMoreContainer.AddUISprite("bgMask", "TRoot", "white10_10", 0, Vector2.zero, new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
            bgMask.color = new Color(0, 0, 0, 0.5f);
            bgMask.AddClickTrigger(new EventDelegate());
            UI2DSprite bg = BuyMoreContainer.AddUISprite("bg", "TRoot", "common_bg", 0, Vector2.zero, new Vector4(31, 31, 31, 31), new Vector2(440, 258), false);

            GameObject Close = bg.gameObject.AddGo("Close");
            Close.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            Close.transform.localPosition = new Vector3(209, 116, 1);

            ButtonEle btnClose = Close.AddGo("btnClose").AddComponent<ButtonEle>();
            btnClose.Initialize(2, Vector2.zero, Res.SpriteGet("TRoot", "btn_cancel"), null, null, true);
            btnClose.OnRelease += OnBtnCloseRelease;

            UILabel titleLabel = bg.gameObject.AddTTLabel("titleLabel", Res.Arial, 30, new Vector2(0, 92), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            titleLabel.fontStyle = FontStyle.Bold;
            titleLabel.pivot = UIWidget.Pivot.Center;
            titleLabel.color = new Color(1, 1, 1);
            titleLabel.spacingX = 2;
            titleLabel.spacingY = 4;
            titleLabel.text = Res.WordsGet("words_2", "Tips_Energy");

            // Holds only the three fixed captions, padded with spaces and a newline. spacingY 38
            // spreads the two rows, and the changing numbers live in separate labels placed at
            // fixed offsets over this text.
            contentLabel = bg.gameObject.AddTTLabel("contentLabel", Res.Arial, 24, new Vector2(-184.3f, -4), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            contentLabel.fontStyle = FontStyle.Bold;
            contentLabel.pivot = UIWidget.Pivot.Left;
            contentLabel.color = new Color(1, 1, 1);
            contentLabel.spacingX = 2;
            contentLabel.spacingY = 38;
            contentLabel.text = Res.WordsGet("words_2", "Tips_HaveEnergy");
            contentLabel.text += "         " + Res.WordsGet("words_2", "Tips_NextEnergy");
            contentLabel.text += "\n         " + Res.WordsGet("words_2", "Tips_AddEnergy");

            physicalValuesLabel = bg.gameObject.AddTTLabel("physicalValuesLabel", Res.Arial, 24, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            physicalValuesLabel.fontStyle = FontStyle.Bold;
            physicalValuesLabel.pivot = UIWidget.Pivot.Left;
            physicalValuesLabel.color = new Color(1, 1, 1);
            physicalValuesLabel.spacingX = 2;
            physicalValuesLabel.spacingY = 4;
            // Set only at build time here; UpdateSelf rewrites it while the value is below 5.
            physicalValuesLabel.text = PlayerData.Instance.PhysicalValues.ToString();
            physicalValuesLabel.transform.localPosition = new Vector3(-10.87f, 44.1f, 0);

            timeLabel = bg.gameObject.AddTTLabel("timeLabel", Res.Arial, 24, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            timeLabel.fontStyle = FontStyle.Bold;
            timeLabel.pivot = UIWidget.Pivot.Left;
            timeLabel.color = new Color(1, 1, 1);
            timeLabel.spacingX = 2;
            timeLabel.spacingY = 4;
            timeLabel.text = "00:00";
            timeLabel.transform.localPosition = new Vector3(117.5f, 42.3f, 0);

            coinLabel = bg.gameObject.AddTTLabel("coinLabel", Res.Arial, 24, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            coinLabel.fontStyle = FontStyle.Bold;
            coinLabel.pivot = UIWidget.Pivot.Left;
            coinLabel.color = Color.yellow;
            coinLabel.spacingX = 2;
            coinLabel.spacingY = 4;
            // Fixed at 100, the same price OnBtnBuyMoreRelease checks and deducts.
            coinLabel.text = 100.ToString();
            coinLabel.transform.localPosition = new Vector3(112.5f, -17.7f, 0);


            UI2DSprite heart1 = BuyMoreContainer.AddUISprite("heart1", "TRoot", "tili_1", 0, Vector2.zero, false);
            heart1.transform.localPosition = new Vector3(-36.28f, 52.01f, 0);
            heart1.transform.localScale = new Vector3(1, 1, 1);

            UI2DSprite heart2 = BuyMoreContainer.AddUISprite("heart2", "TRoot", "tili_1", 0, Vector2.zero, false);
            heart2.transform.localPosition = new Vector3(-148.9f, -8.7f, 0);
            heart2.transform.localScale = new Vector3(1.8f, 1.8f, 1);

            UI2DSprite coin = BuyMoreContainer.AddUISprite("coin", "TRoot", "coin", 0, new Vector2(93.8f, -13.1f), false);

            ButtonEle btnBuyMore = bg.gameObject.AddGo("btnBuyMore").AddComponent<ButtonEle>();
            btnBuyMore.Initialize(2, new Vector2(0, -84), Res.SpriteGet("Protack", "btn_yes"), null, null, true);
            btnBuyMore.OnRelease += OnBtnBuyMoreRelease;
        }

        /// <summary>
        /// The scene name becomes the prefix of the tracking tag, e.g. "Level" is logged as
        /// "LevelRefill".
        /// </summary>
        public void Show(string sceneName)
        {
            _sceneName = sceneName;
            base.Show();
        }

        /// <summary>
        /// Assigned to StorePop.BalanceChangedAction so a store purchase updates CurCoins before
        /// the player presses buy again.
        /// </summary>
        void CoinRefresh()
        {
            CurCoins = PlayerData.Instance.Coins;
        }

        private void OnBtnCloseRelease(GameObject go)
        {
            Close();
        }

        private void OnBtnBuyMoreRelease(GameObject go)
        {
            // At 5 or more there is nothing to refill, so the popup closes without spending.
            if (PlayerData.Instance.PhysicalValues >= 5)
            {
                Close();
                return;
            }

            // CurCoins is set by the caller before Show (the coins left after the picks) and from
            // CoinRefresh after a store balance change.
            if (CurCoins >= 100)
            {
                // The price comes off PlayerData.Coins, while CurCoins is only read for the check.
                // The value is set to exactly 5 however low it was, and the regen timestamp
                // restarts at now. For example, 130 coins and value 2 become 30 coins and value 5.
                PlayerData.Instance.Coins -= 100;
                PlayerData.Instance.PhysicalValues = 5;
                PhysicalValueBonusData.Instance.PhysicalValueBonusDataTime = DateTime.Now;
                // Logs the spend of 100 together with the balance left after the deduction.
                AeTracker.ConsumeCurrency(StoreData.COIN_CURRENCY.Name, 100, PlayerData.Instance.Coins, _sceneName + "Refill");
                if(PhysicalValueRefreshAction != null)
                    PhysicalValueRefreshAction();
                Close();
            }
            else
            {
                // Not enough coins: the store opens on top and this popup stays open, so the
                // player can retry once CoinRefresh has updated CurCoins.
                StorePop.Instance.Show();
                StorePop.Instance.BalanceChangedAction = CoinRefresh;
            }
        }

        public void UpdateSelf()
        {
            base.Update();

            // At 5 or more, the popup closes if visible. Every 60 seconds the bonus timestamp is
            // moved to now if it is older than a minute, so while full it stays at most about two
            // minutes old.
            if (PlayerData.Instance.PhysicalValues >= 5)
            {
                if (gameObject.activeSelf)
                    Close();
                if (delay > 0)
                {
                    delay -= Time.deltaTime;
                }
                else
                {
                    delay = 60;
                    if (DateTime.Now - PhysicalValueBonusData.Instance.PhysicalValueBonusDataTime > TimeSpan.FromMinutes(1f))
                    {
                        PhysicalValueBonusData.Instance.PhysicalValueBonusDataTime = DateTime.Now;
                    }
                }
            }
            else
            {
                // A delay left over from the full branch (up to 60) is clamped to 1, so refreshes
                // begin within a second after the value drops below 5.
                if (delay > 1f)
                {
                    delay = 1f;
                }
                else
                {
                    if (delay > 0)
                    {
                        delay -= Time.deltaTime;
                    }
                    else
                    {
                        // Once per second, reads the remaining time, redraws the value and mm:ss,
                        // and notifies the listener. Only the Minutes and Seconds parts are used,
                        // so 1h 2m 5s shows as "02:05".
                        delay = 1f;
                        timeSpanLeft = PhysicalValueBonusData.Instance.GetPhysicalValueBonusTimeSpan();
                        physicalValuesLabel.text = PlayerData.Instance.PhysicalValues.ToString();
                        timeLabel.text = timeSpanLeft.Minutes.ToString("D2") + ":" + timeSpanLeft.Seconds.ToString("D2");
                        if(PhysicalValueRefreshAction != null)
                            PhysicalValueRefreshAction();
                    }
                }
            }
        }
    }
}
