/*
 * Implements the rating popup. Its layout changes depending on whether the player has already
 * rated, and every Show records the show time and saves settings. Rating grants 100 coins only the
 * first time, then opens this app's store page. The worse option opens an email with an OS and
 * device subject, and skip stores a flag. The close button and the dimmed mask both close it; the
 * close button's tint follows press, drag-out and release.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using System;

namespace Assets.Scripts.Component.Popup
{
    public class RatePop : Pop
    {
        public static RatePop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    _instance = Extension.AddGo(UIRoot.list[0].gameObject, "RatePop", "POP").AddComponent<RatePop>();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

        private static RatePop _instance;

        private UI2DSprite bg;
        private UI2DSprite title;
        private UI2DSprite content;
        private UI2DSprite bonus;
        private ButtonEle btnGreat;
        private ButtonEle btnWorse;
        private ButtonEle btnSkip;
        /// <summary>
        /// Normal and pressed tints for the close button, applied by its press, drag-out and
        /// release handlers.
        /// </summary>
        private readonly Color _closeButtonColor = new Color(219f / 255f, 194f / 255f, 131f / 255f);
        private readonly Color _closeButtonPressedColor = new Color(93f / 255f, 42f / 255f, 8f / 255f);

        public override void Initialize()
        {
            base.Initialize();
            Intial();
        }

        public void Intial()
        {
            var bgMask = gameObject.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0, 0),
                new Vector4(2, 2, 2, 2), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            bgMask.color = new Color(0, 0, 0, 0.7f);
            // Tapping anywhere on the mask closes the popup. It uses the parameterless overload
            // because an EventDelegate passes no GameObject.
            bgMask.AddPressDragOutReleaseTrigger(null, null, new EventDelegate(OnCancelRelease));

            bg = gameObject.AddUISprite("bg", "RateScreen", "bg_rateus", 1, new Vector2(0, 0));
            title = bg.AddUISprite("title", "RateScreen", "rateustitle", 2, new Vector2(16, 200));
            bonus = bg.AddUISprite("content", "RateScreen", "word_bonus", 2, new Vector2(0, 80));

            var btnCancel = bg.AddGo("btnCancel", string.Empty).AddComponent<ButtonEle>();
            btnCancel.Initialize(2, new Vector2(154, 320), "RateScreen".SpriteGet("btn_close"), null, null, false);
            btnCancel._backSprite.color = _closeButtonColor;
            btnCancel.OnRelease += OnCancelRelease;
            btnCancel.OnPress += OnCancelPress;
            btnCancel.OnDragOut += OnCancelDragout;

            btnGreat = bg.AddGo("btnGreat", string.Empty).AddComponent<ButtonEle>();
            btnGreat.Initialize(2, new Vector2(0, -24), "RateScreen".SpriteGet("btn_great"));
            btnGreat.OnRelease += OnRateRelease;

            btnWorse = bg.AddGo("btnWorse", string.Empty).AddComponent<ButtonEle>();
            btnWorse.Initialize(2, new Vector2(0, -124), "RateScreen".SpriteGet("btn_worse"));
            btnWorse.OnRelease += OnWorseRelease;


            btnSkip = bg.AddGo("btnSkip", string.Empty).AddComponent<ButtonEle>();
            btnSkip.Initialize(2, new Vector2(0, -224), "RateScreen".SpriteGet("btn_remind"));
            btnSkip.OnRelease += OnSkipRelease;
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            // Once the player has rated, the bonus text is hidden and the three buttons move up
            // into its space.
            if (CommonSetting.Instance.IsRated)
            {
                bonus.gameObject.SetActive(false);
                btnGreat.transform.localPosition = new Vector2(0, 40);
                btnWorse.transform.localPosition = new Vector2(0, -80);
                btnSkip.transform.localPosition = new Vector2(0, -200);
            }
            // Stamps and saves the show time every time the popup opens, including repeat shows.
            CommonSetting.Instance.LastRateScreenShowTime = DateTime.Now;
            GameRoot.Instance.DataSave("CommonSetting");
        }

        public override void Close()
        {
            base.Close();
        }

        private void OnCancelRelease()
        {
            Close();
        }
        /// <summary>
        /// Restores the normal tint before closing, so the button looks unpressed the next time the
        /// popup opens.
        /// </summary>
        private void OnCancelRelease(GameObject go)
        {
            go.GetComponent<ButtonEle>()._backSprite.color = _closeButtonColor;
            OnCancelRelease();
        }
        private void OnCancelPress(GameObject go)
        {
            go.GetComponent<ButtonEle>()._backSprite.color = _closeButtonPressedColor;
        }
        private void OnCancelDragout(GameObject go)
        {
            go.GetComponent<ButtonEle>()._backSprite.color = _closeButtonColor;
        }

        private void OnRateRelease(GameObject go)
        {
            // The IsRated check makes the 100-coin bonus one-time: repeat ratings only open the
            // store page. Both the settings and the player data are saved together after the
            // grant.
            if (!CommonSetting.Instance.IsRated)
            {
                CommonSetting.Instance.IsRated = true;
                PlayerData.Instance.Coins += 100;
                AeTracker.GetCurrency(StoreData.COIN_CURRENCY.Name, 100, PlayerData.Instance.Coins, "RatingBonus");
                GameRoot.Instance.DataSave("CommonSetting_PlayerData");
            }
            // Builds the store link from the running app's bundle identifier, then closes the
            // popup.
            Application.OpenURL("market://details?id=" + Application.bundleIdentifier + "");
            Close();
        }

        /// <summary>
        /// Builds the subject from the operating system string and the device identifier, with
        /// spaces replaced by dots, and opens an email draft with an empty body. The popup stays
        /// open.
        /// </summary>
        private void OnWorseRelease(GameObject go)
        {
            //Email information
            string subject = string.Format("Bubble.King.{0}.support:{1}-{2}-{3}",
                                    SystemInfo.operatingSystem.Replace(" ", "."),
                                    SystemInfo.deviceUniqueIdentifier.Replace(" ", "."),
                                    string.Empty,
                                    "1.0.0.0");

            //Open email
            Application.OpenURL(string.Format("mailto:feedback@game-support.example?subject={0}&body={1}", subject, string.Empty));
        }

        private void OnSkipRelease(GameObject go)
        {
            // Saves the skip flag immediately, so it persists even if the app quits before the
            // next save.
            CommonSetting.Instance.IsRateScreenSkip = true;
            GameRoot.Instance.DataSave("CommonSetting");
            Close();
        }

        protected override void Update()
        {
            // Keeps the base Escape handling, which closes this popup only when it is the current
            // one.
            base.Update();
        }
    }
}
