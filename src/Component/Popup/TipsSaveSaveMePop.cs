/*
 * A timed "save me" offer, built once as a singleton. Intial must run before each Show: it picks
 * the message and price from SaveGameConfig.srSaveMeType, sets the free flag, restarts the
 * 5-second timer and hides the close button. Update counts down on the button and reveals the
 * close button when time runs out. Saving with too few coins opens TipsPop and passes on
 * CoinRefreshAction; otherwise SaveAction runs. Declining runs UnSaveAction, and Close clears all
 * three callbacks.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using System;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
    public class TipsSaveSaveMePop : Pop
    {
        private static TipsSaveSaveMePop _instance;

        private GameObject Container;
        public bool isFree;
        GameObject closeGo;
        UILabel contentLabel;
        UILabel SaveMeCostLabel;
        UILabel SaveMeTimeLabel;
        public int Cost;
        public Action CoinRefreshAction;
        public Action SaveAction;
        public Action UnSaveAction;
        /// <summary>
        /// Seconds left before the close button appears. Only Intial resets it; without that call
        /// the button stays visible from the previous use.
        /// </summary>
        public float leftTime = 5f;

        public TipsSaveSaveMePop()
        {

        }

        public static TipsSaveSaveMePop Instance
        {
            get
            {
                if (_instance != null) { return _instance; }
                _instance = UIRoot.list[0].gameObject.AddGo("TipsSaveSaveMePop", "POP").AddComponent<TipsSaveSaveMePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            Container = gameObject.AddGo("Container");

            UI2DSprite bgMask = Container.AddUISprite("bgMask", "TRoot", "white10_10", 0, Vector2.zero, new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
            bgMask.color = new Color(0, 0, 0, 0.5f);
            bgMask.AddClickTrigger(new EventDelegate());
            UI2DSprite bg = Container.AddUISprite("bg", "TRoot", "common_bg", 0, Vector2.zero, new Vector4(31, 31, 31, 31), new Vector2(440, 258), false);
            // Shifts the whole dialog down 18 units; the child positions below are relative to bg.
            bg.transform.localPosition = new Vector3(0, -18, 0);

            closeGo = bg.gameObject.AddGo("Close");
            closeGo.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            closeGo.transform.localPosition = new Vector3(209, 116, 1);


            ButtonEle btnClose = closeGo.AddGo("btnClose").AddComponent<ButtonEle>();
            btnClose.Initialize(2, Vector2.zero, Res.SpriteGet("TRoot", "btn_cancel"), null, null, true);
            btnClose.OnRelease += OnBtnCloseRelease;

            contentLabel = bg.gameObject.AddTTLabel("contentLabel", Res.Arial, 21, new Vector2(0, 0), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            contentLabel.fontStyle = FontStyle.Bold;
            contentLabel.pivot = UIWidget.Pivot.Left;
            contentLabel.color = new Color(1, 1, 1);
            contentLabel.spacingX = 2;
            contentLabel.spacingY = 10;
            contentLabel.text = string.Empty;
            contentLabel.transform.localPosition = new Vector3(-190f, 57, 0);


            ButtonEle btnSaveMe = bg.gameObject.AddGo("btnSaveMe").AddComponent<ButtonEle>();
            btnSaveMe.Initialize(2, new Vector2(0, -50), Res.SpriteGet("TRoot", "btn_saveme"), null, null, true);
            btnSaveMe.OnRelease += OnBtnSaveMeRelease;

            SaveMeCostLabel = btnSaveMe._backSprite.gameObject.AddTTLabel("SaveMeCostLabel", Res.Arial, 26, new Vector2(0, -2), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            SaveMeCostLabel.fontStyle = FontStyle.Bold;
            SaveMeCostLabel.pivot = UIWidget.Pivot.Center;
            SaveMeCostLabel.color = Color.yellow;
            SaveMeCostLabel.spacingX = 2;
            SaveMeCostLabel.spacingY = 2;
            // Initial text only; Intial replaces it with the price or the free caption.
            SaveMeCostLabel.text = 100.ToString();
            SaveMeCostLabel.transform.localPosition = new Vector3(-6.0f, -27.3f, 0);

            SaveMeTimeLabel = btnSaveMe._backSprite.gameObject.AddTTLabel("SaveMeTimeLabel", Res.Arial, 28, new Vector2(0, -2), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            SaveMeTimeLabel.fontStyle = FontStyle.Bold;
            SaveMeTimeLabel.pivot = UIWidget.Pivot.Center;
            SaveMeTimeLabel.color = Color.white;
            SaveMeTimeLabel.spacingX = 2;
            SaveMeTimeLabel.spacingY = 4;
            // Update replaces this with the rounded countdown.
            SaveMeTimeLabel.text = "5";
            SaveMeTimeLabel.transform.localPosition = new Vector3(54.6f, -27.3f, 0);
        }
        public void Intial(bool inIsFree)
        {
            // The save type picks the message, and "|" in the word strings becomes a line break.
            // The NoShootBubble text gets 10 wrapped in NGUI colour tags, so it shows in yellow.
            // Any other type leaves the previous text in place.
            if (SaveGameConfig.srSaveMeType == SrSaveMeType.NoShootBubble)
            {
                contentLabel.text = string.Format(Res.WordsGet("words_1", "TIPS_SAVEME_NOSHOOTBUBBLE").Replace("|", "\n"), "[ffff00]" + 10 + "[-]");
            }
            else if (SaveGameConfig.srSaveMeType == SrSaveMeType.Poisoned)
            {
                contentLabel.text = Res.WordsGet("words_1", "TIPS_SAVEME_POISONED").Replace("|", "\n");
            }
            else if (SaveGameConfig.srSaveMeType == SrSaveMeType.Drown)
            {
                contentLabel.text = Res.WordsGet("words_1", "TIPS_SAVEME_DROWN").Replace("|", "\n");
            }

            // A free save sets Cost to 0, so the coin check in OnBtnSaveMeRelease passes whenever
            // Coins is not negative.
            isFree = inIsFree;
            if (isFree)
            {
                Cost = 0;
                SaveMeCostLabel.text = Res.WordsGet("words_1", "FreeSaveMe");

            }
            else
            {
                // Price by type is 220 for NoShootBubble and 150 for Poisoned or Drown. Any other
                // type keeps Cost and the label from the previous call.
                if (SaveGameConfig.srSaveMeType == SrSaveMeType.NoShootBubble)
                {
                    Cost = 220;
                    SaveMeCostLabel.text = 220.ToString();
                }
                else if (SaveGameConfig.srSaveMeType == SrSaveMeType.Poisoned || SaveGameConfig.srSaveMeType == SrSaveMeType.Drown)
                {
                    Cost = 150;
                    SaveMeCostLabel.text = 150.ToString();
                }
            }

            leftTime = 5f;
      
            // Hidden, so the player cannot decline by button until the countdown ends.
            closeGo.SetActive(false);
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
        }

        public override void Close()
        {
            base.Close();

            CoinRefreshAction = null;
            SaveAction = null;
            UnSaveAction = null;

        }

        private void OnBtnCloseRelease(GameObject go)
        {
            if (UnSaveAction != null)
                UnSaveAction();

            Close();
        }

        private void OnBtnSaveMeRelease(GameObject go)
        {
            // On a shortfall, TipsPop opens with the refresh callback while this dialog stays open
            // and its timer keeps running.
            if (PlayerData.Instance.Coins < Cost)
            {
                TipsPop.Instance.CoinRefreshAction = CoinRefreshAction;
                TipsPop.Instance.Show(false);
                return;
            }

            if (SaveAction != null)
                SaveAction();

            Close();
        }

        protected override void Update()
        {

            // Escape acts as the close button only while this is the current popup and
            // _escapeHandledFrame differs from this frame. It works even while the close button is
            // still hidden.
            if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance.CurPop == this && _escapeHandledFrame != Time.frameCount)
            {
                OnBtnCloseRelease(null);
            }

            if (leftTime > 0)
            {
                leftTime -= Time.deltaTime;
                // "f0" rounds to a whole number, e.g. 4.6 shows "5". Text is reassigned only when
                // the shown number changes.
                if (SaveMeTimeLabel.text != leftTime.ToString("f0"))
                {
                    SaveMeTimeLabel.text = leftTime.ToString("f0");
                }
            }
            else
            {
                // Once the timer reaches 0 the close button appears and stays visible until the
                // next Intial.
                if (!closeGo.activeSelf)
                    closeGo.SetActive(true);
            }
        }
    }
}
