/*
 * A popup that offers to unlock a paid scene: the first use of Instance builds it once under the
 * first UI root and keeps it. The caller sets UnlockAction and calls Intial with the scene index
 * before Show. The unlock button closes the popup, hands UnlockAction to the store event handler
 * and buys the checkout item for that scene; the close button only closes it.
 */
namespace Assets.Scripts.Component.Popup
{
    using Assets.Scripts.Component.Element;
    using Assets.Scripts.Component.Page;
    using Assets.Scripts.Data;
    using Assets.Scripts.Util;
    using Soomla.Store;
    using System;
    using UnityEngine;

    public class TipsUnLockScenePop : Pop
    {
        /// <summary>
        /// Installed as the store's goods-balance handler when unlock is pressed, so it must be set
        /// before then.
        /// </summary>
        public Action<string> UnlockAction;
        private UILabel contentLabel;
        private GameObject Container;
        private GameObject BuyMoreContainer;
        private static TipsUnLockScenePop _instance;
        /// <summary>
        /// Set by Intial even when out of range, and used as the index into
        /// ClassicGameConfig.IAPCheckOutID.
        /// </summary>
        public int SceneIndex;

        public static TipsUnLockScenePop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("TipsUnLockScenePop", "POP").AddComponent<TipsUnLockScenePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            this.Container = base.gameObject.AddGo("Container", string.Empty);
            this.IntialBuyMore();
        }

        public void IntialBuyMore()
        {
            this.BuyMoreContainer = this.Container.AddGo("BuyMore", string.Empty);
            // A half-transparent black mask the size of the root's manual width and height, built
            // inside BuyMore.
            UI2DSprite bgMask = this.BuyMoreContainer.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0f, 0f), new Vector4(2f, 2f, 2f, 2f), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
            bgMask.color = new Color(0f, 0f, 0f, 0.5f);
            bgMask.AddClickTrigger<UI2DSprite>(new EventDelegate());
            // The panel is placed in Container, beside BuyMore rather than inside it, and the
            // label and both buttons are its children.
            UI2DSprite bg = this.Container.AddUISprite("bg", "TRoot", "common_bg", 0, Vector2.zero, new Vector4(31f, 31f, 31f, 31f), new Vector2(440f, 258f), false);
            UI2DSprite star = bg.gameObject.AddUISprite("star", "choose_bg", "star2", 0, new Vector2(-3.4f, 83f), false);
            this.contentLabel = bg.gameObject.AddTTLabel("contentLabel", Res.Arial, 24f, new Vector2(0f, 0f), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            this.contentLabel.fontStyle = FontStyle.Bold;
            // The label is created with a centre pivot and then switched to Left, so its local
            // position, x -175.1, sets its left edge.
            this.contentLabel.pivot = UIWidget.Pivot.Left;
            this.contentLabel.color = new Color(1f, 1f, 1f);
            this.contentLabel.spacingX = 1;
            this.contentLabel.spacingY = 6;
            this.contentLabel.transform.localPosition = new Vector3(-175.1f, 47.8f);
            this.contentLabel.text = string.Empty;
            ButtonEle btnUnlock = bg.gameObject.AddGo("btnUnlock", string.Empty).AddComponent<ButtonEle>();
            btnUnlock.Initialize(2, new Vector2(-107.1f, -70.6f), Res.SpriteGet("TRoot", "btn_unlock", false), null, null, true);
            btnUnlock.OnRelease += new Action<GameObject>(this.OnUnlockRelease);
            ButtonEle btnClose = bg.gameObject.AddGo("btnClose", string.Empty).AddComponent<ButtonEle>();
            btnClose.Initialize(2, new Vector2(98.3f, -70.6f), Res.SpriteGet("TRoot", "btn_no", false), null, null, true);
            btnClose.OnRelease += new Action<GameObject>(this.OnCloseRelease);
        }

        public void Intial(int Index)
        {
            this.SceneIndex = Index;
            // Only indexes 2 to 5 fill the text; with any other index the label keeps its earlier
            // text, which is empty at first.
            if ((this.SceneIndex < 2) || (this.SceneIndex > 5))
            {
                return;
            }
            string str = string.Empty;
            // The first two entries share one line, each led by spaces, and the third and fourth
            // each start a new line.
            str = str + "    " + Res.WordsGet("words_2", "UnlockTips_1", false);
            str = str + "       " + Res.WordsGet("words_2", "UnlockTips_2", false);
            str = str + "\n" + Res.WordsGet("words_2", "UnlockTips_3", false);
            str = str + "\n" + Res.WordsGet("words_2", "UnlockTips_4", false);
            this.contentLabel.text = str;
        }

        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
        }

        private void OnUnlockRelease(GameObject go)
        {
            base.Close();
            // Assignment replaces any handler set before it, so only this popup's action receives
            // the balance change from the purchase.
            StoreEventHandler.Current.OnGoodBalanceChangedAction = this.UnlockAction;
            StoreInventory.BuyItem(ClassicGameConfig.IAPCheckOutID[this.SceneIndex]);
        }

        private void OnCloseRelease(GameObject go)
        {
            base.Close();
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
