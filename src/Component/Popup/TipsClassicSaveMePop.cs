/*
 * Runs a timed save-me offer during a classic game. The caller reads Instance, calls Intial to
 * pick free or paid mode, assigns the callbacks and then calls Show. Show disables the current
 * game page and Close enables it again. Update counts down five seconds. Tapping the button runs
 * SaveAction if coins cover Cost. Timing out or pressing Escape runs SaveAction in free mode and
 * UnSaveAction otherwise. If coins are short, TipsPop opens instead and pauses the countdown until
 * it closes.
 */
using System;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsClassicSaveMePop : Pop
    {
        private static TipsClassicSaveMePop _instance;

        /// <summary>
        /// Set by Intial. It decides the button label and which callback the timeout and Escape
        /// paths run.
        /// </summary>
        public bool isFree;
        /// <summary>
        /// Coins required for a paid save: 0 when free, otherwise set by Intial.
        /// </summary>
        public int Cost;

        /// <summary>
        /// Update counts down only while this is true; the TipsPop callbacks switch it through
        /// LeftTimeUnEnable and LeftTimeEnable.
        /// </summary>
        public bool leftTimeEnable = true;
        /// <summary>
        /// Seconds remaining; Intial resets it to 5.
        /// </summary>
        public float leftTime = 5f;

        private GameObject Container;
        private UILabel SaveMeCostLabel;
        private UILabel SaveMeTimeLabel;

        #region Action字段

        public Action CoinRefreshAction;
        public Action SaveAction;
        public Action UnSaveAction;

        #endregion

        public static TipsClassicSaveMePop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("TipsClassicSaveMePop", "POP").AddComponent<TipsClassicSaveMePop>();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            Container = gameObject.AddGo("Container", String.Empty);

            var bgMask = Container.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0, 0), new Vector4(2, 2, 2, 2),
                new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            bgMask.color = new Color(0, 0, 0, 0.5f);
            bgMask.AddClickTrigger(new EventDelegate()
            {
            });

            var btnSaveme = Container.gameObject.AddGo("btnSaveMe", String.Empty).AddComponent<Element.ButtonEle>();
            btnSaveme.Initialize(2, new Vector2(0, -70.6f), Util.Res.SpriteGet("TRoot", "btn_saveme"));
            btnSaveme.OnRelease += OnBtnSaveMeRelease;

            SaveMeCostLabel = btnSaveme._backSprite.gameObject.AddTTLabel("SaveMeCostLabel", Util.Res.Arial, 26, new Vector2(0, -2));
            SaveMeCostLabel.fontStyle = FontStyle.Bold;
            SaveMeCostLabel.pivot = UIWidget.Pivot.Center;
            SaveMeCostLabel.color = Color.yellow;
            SaveMeCostLabel.spacingX = 2;
            SaveMeCostLabel.spacingY = 2;
            // Starting text only; Intial replaces the cost text and Update replaces the time text.
            SaveMeCostLabel.text = 100.ToString();
            SaveMeCostLabel.transform.localPosition = new Vector3(-6f, -27.3f, 0f);

            SaveMeTimeLabel = btnSaveme._backSprite.gameObject.AddTTLabel("SaveMeTimeLabel", Util.Res.Arial, 28, new Vector2(0, -2));
            SaveMeTimeLabel.fontStyle = FontStyle.Bold;
            SaveMeTimeLabel.pivot = UIWidget.Pivot.Center;
            SaveMeTimeLabel.color = Color.white;
            SaveMeTimeLabel.spacingX = 2;
            SaveMeTimeLabel.spacingY = 4;
            SaveMeTimeLabel.text = "5";
            SaveMeTimeLabel.transform.localPosition = new Vector3(54.6f, -27.3f, 0f);
        }

        public void Intial(bool inIsFree)
        {
            isFree = inIsFree;

            if (isFree)
            {
                SaveMeCostLabel.text = Util.Res.WordsGet("words_1", "FreeSaveMe");
                Cost = 0;
            }
            else
            {
                // Price scales with ClassicGameConfig.useSaveTime. For example, useSaveTime 3
                // gives a label of "300" and a Cost of 300.
                SaveMeCostLabel.text = (100 * Data.ClassicGameConfig.useSaveTime).ToString();
                Cost = 100 * Data.ClassicGameConfig.useSaveTime;
            }

            // A timed-out offer leaves leftTime at or below zero. Without this reset, the next
            // Update that runs would take the decline path at once.
            leftTimeEnable = true;
            leftTime = 5f;
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            // Disabling the current game page stops its Update while the offer is up.
            GameUnEnable();
        }

        public override void Close()
        {
            base.Close();
            GameEnable();

            // Callbacks are dropped on every close, so they must be assigned again after each
            // Intial and before Show.
            CoinRefreshAction = null;
            SaveAction = null;
            UnSaveAction = null;
        }

        /// <summary>
        /// Decline path, used by timeout and Escape. In free mode it still runs SaveAction, so the
        /// free save happens even without a tap.
        /// </summary>
        void OnBtnCloseRelease(GameObject go)
        {
            if (isFree)
            {
                if (SaveAction != null)
                {
                    SaveAction();
                }
            }
            else
            {
                if (UnSaveAction != null)
                {
                    UnSaveAction();
                }
            }

            Close();
        }

        void OnBtnSaveMeRelease(GameObject go)
        {
            // Coins are only compared with Cost here; this method does not subtract them.
            if (Data.PlayerData.Instance.Coins < Cost)
            {
                // When coins are short, TipsPop opens with Show(false). Its ShowAction pauses this
                // countdown and its CloseAction resumes it. CoinRefreshAction is passed along, and
                // this offer stays open underneath.
                TipsPop.Instance.ShowAction = LeftTimeUnEnable;
                TipsPop.Instance.CloseAction = LeftTimeEnable;
                TipsPop.Instance.CoinRefreshAction = CoinRefreshAction;
                TipsPop.Instance.Show(false);
            }
            else
            {
                if (SaveAction != null)
                {
                    SaveAction();
                }

                Close();
            }
        }

        /// <summary>
        /// Pauses gameplay by disabling the current page component; does nothing when there is no
        /// current page.
        /// </summary>
        public void GameUnEnable()
        {
            if (Component.Page.BaseGamePage.Current != null)
            {
                Component.Page.BaseGamePage.Current.enabled = false;
            }
        }

        public void GameEnable()
        {
            if (Component.Page.BaseGamePage.Current != null)
            {
                Component.Page.BaseGamePage.Current.enabled = true;
            }
        }

        public void LeftTimeUnEnable()
        {
            leftTimeEnable = false;
        }

        public void LeftTimeEnable()
        {
            leftTimeEnable = true;
        }

        protected override void Update()
        {
            // Escape counts as a decline only when this pop is GameRoot's current pop and the
            // press has not already been handled this frame.
            if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance.CurPop == this && _escapeHandledFrame != Time.frameCount)
            {
                OnBtnCloseRelease(null);
            }

            if (leftTimeEnable)
            {
                if (leftTime > 0)
                {
                    leftTime -= Time.deltaTime;

                    // "f0" rounds to whole seconds, so 4.6 shows "5" and 0.4 shows "0". The label
                    // is reassigned only when the rounded text changes.
                    if (SaveMeTimeLabel.text != leftTime.ToString("f0"))
                    {
                        SaveMeTimeLabel.text = leftTime.ToString("f0");
                    }
                }
                else
                {
                    // At zero or below, the offer resolves as declined through OnBtnCloseRelease.
                    OnBtnCloseRelease(null);
                }
            }
        }
    }
}
