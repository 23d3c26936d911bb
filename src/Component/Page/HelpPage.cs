/*
 * Builds a paged help screen for the bubble game: a background, a title button, three pages of
 * sprites and labels laid side by side inside a clipped panel, and a row of navigation dots. Each
 * page sits one UIRoot manual width further right inside helpItemContainer, and a horizontal swipe
 * tweens that container so a single page shows through the clip region. curIndex tracks the shown
 * page, IsSwipe blocks new swipes while a tween runs, and the dots are refreshed when each tween
 * completes. The page is built lazily by the Instance property, and Escape opens SettingPage while
 * the current layer is "UI".
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Util;
using DG.Tweening;

namespace Assets.Scripts.Component.Page
{
    public class HelpPage : PageBase
    {
        private static HelpPage _instance;
        /// <summary>
        /// Lazily creates the page on first access: it adds a "HelpPage" GameObject under the first
        /// UIRoot, attaches this component, runs Initialize, and only then returns it. Later calls
        /// return the cached instance.
        /// </summary>
        public static HelpPage Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                // Requires at least one UIRoot in UIRoot.list; with an empty list this indexing
                // throws.
                _instance = UIRoot.list[0].gameObject.AddGo("HelpPage", "UI").AddComponent<HelpPage>();
                _instance.Initialize();

                return _instance;
            }
        }

        /// <summary>
        /// Index of the last page, not a page count: the value 2 means pages 0, 1 and 2, and
        /// therefore three dots.
        /// </summary>
        private int maxIndex;
        /// <summary>
        /// Page currently targeted; the container's local x is moved to -manualWidth * curIndex to
        /// show it.
        /// </summary>
        private int curIndex;
        GameObject helpContainer;
        GameObject helpItemContainer;
        /// <summary>
        /// Page root objects in left-to-right order, matching their index.
        /// </summary>
        List<GameObject> helpList;


        /// <summary>
        /// One dot per page; a dot's position in this list equals its page index, which
        /// RefreshDotStatus relies on.
        /// </summary>
        List<GameObject> dotList;
        Sprite dotUnselectSprite;
        Sprite dotSelectSprite;


        /// <summary>
        /// True from the start of a page tween until its OnComplete callback, so swipes that end
        /// during the 0.6 s move are dropped.
        /// </summary>
        bool IsSwipe = false;
        /// <summary>
        /// Builds the whole hierarchy and subscribes to EasyTouch swipe-end events. Instance calls
        /// it once; each further call would add another set of objects and another subscription.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            UI2DSprite bg = gameObject.AddUISprite("bg", "Background", "di");
            //按钮 说明
            ButtonEle btnTitle = bg.gameObject.AddGo("btnTitle").AddComponent<ButtonEle>();
            btnTitle.Initialize(2, new Vector2(0, 352), "Help".SpriteGet("help_title"));
            
            //帮助信息 
            maxIndex = 2;
            // maxIndex must agree with the number of page regions built below, because it bounds
            // swiping and sets how many dots are made.
            curIndex = 0;
            helpContainer = bg.gameObject.AddGo("helpContainer");
            helpContainer.transform.localPosition = new Vector3(0, -49, 0);
            // The panel clips to a 480x800 region centred on helpContainer with a soft edge, so
            // only the page moved into the centre is visible and the others, offset by whole
            // screen widths, stay hidden.
            UIPanel panel = helpContainer.AddComponent<UIPanel>();
            panel.depth = 4;
            panel.clipping = UIDrawCall.Clipping.SoftClip;
            panel.clipSoftness = Vector2.one;
            panel.baseClipRegion = new Vector4(0, 0, 480, 800);

            // Pages are children of this object, so moving it alone slides every page together.
            helpItemContainer = helpContainer.AddGo("helpItemContainer");

            helpList = new List<GameObject>();

            #region help0
            // Page 0 sits at container x = 0; with a TopLeft pivot at (-202, 338), its labels are
            // placed relative to the sprite's top-left corner.
            UI2DSprite help_0 = helpItemContainer.AddUISprite("help_0", "Help", "help_l", 6, new Vector2(0, 0), true);
            help_0.pivot = UIWidget.Pivot.TopLeft;
            help_0.transform.localPosition = new Vector3(-202, 338, 0);
            helpList.Add(help_0.gameObject);

            // All labels share one style (Arial 20, bold, white, 8-way outline in light blue) and
            // a Left pivot at x = 96; only the y offset and text differ, stepping down roughly 90
            // units per entry.
            UILabel _1 = help_0.gameObject.AddTTLabel("help_0_1", Res.Arial, 20);
            _1.spacingX = 0;
            _1.spacingY = 1;
            _1.fontStyle = FontStyle.Bold;
            _1.pivot = UIWidget.Pivot.Left;
            _1.color = Color.white;
            _1.effectStyle = UILabel.Effect.Outline8;
            _1.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _1.transform.localPosition = new Vector3(96, -48, 0);
            _1.text = "Bubble:\r\nMatch three or more bubbles\r\nwith the same color to pop them.";

            UILabel _2 = help_0.gameObject.AddTTLabel("help_0_2", Res.Arial, 20);
            _2.spacingX = 0;
            _2.spacingY = 1;
            _2.fontStyle = FontStyle.Bold;
            _2.pivot = UIWidget.Pivot.Left;
            _2.color = Color.white;
            _2.effectStyle = UILabel.Effect.Outline8;
            _2.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _2.transform.localPosition = new Vector3(96, -138, 0);
            _2.text = "Color bubble:\r\nCan match any solid colored\r\nbubble.";

            UILabel _3 = help_0.gameObject.AddTTLabel("help_0_3", Res.Arial, 20);
            _3.spacingX = 0;
            _3.spacingY = 1;
            _3.fontStyle = FontStyle.Bold;
            _3.pivot = UIWidget.Pivot.Left;
            _3.color = Color.white;
            _3.effectStyle = UILabel.Effect.Outline8;
            _3.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _3.transform.localPosition = new Vector3(96, -226, 0);
            _3.text = "Air bubble:\r\nCan be popped by any other\r\nbubble.";

            UILabel _4 = help_0.gameObject.AddTTLabel("help_0_4", Res.Arial, 20);
            _4.spacingX = 0;
            _4.spacingY = 1;
            _4.fontStyle = FontStyle.Bold;
            _4.pivot = UIWidget.Pivot.Left;
            _4.color = Color.white;
            _4.effectStyle = UILabel.Effect.Outline8;
            _4.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _4.transform.localPosition = new Vector3(96, -320, 0);
            _4.text = "Gold bubble:\r\nGive gold reward after popping.";

            UILabel _5 = help_0.gameObject.AddTTLabel("help_0_5", Res.Arial, 20);
            _5.spacingX = 0;
            _5.spacingY = 1;
            _5.fontStyle = FontStyle.Bold;
            _5.pivot = UIWidget.Pivot.Left;
            _5.color = Color.white;
            _5.effectStyle = UILabel.Effect.Outline8;
            _5.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _5.transform.localPosition = new Vector3(96, -412, 0);
            _5.text = "Wooden:\r\nOnly boom or lighting bubble\r\ncan clear the wooden bubble.";

            UILabel _6 = help_0.gameObject.AddTTLabel("help_0_6", Res.Arial, 20);
            _6.spacingX = 0;
            _6.spacingY = 1;
            _6.fontStyle = FontStyle.Bold;
            _6.pivot = UIWidget.Pivot.Left;
            _6.color = Color.white;
            _6.effectStyle = UILabel.Effect.Outline8;
            _6.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _6.transform.localPosition = new Vector3(96, -504, 0);
            _6.text = "Boom bubble:\r\nClear up all the bubbles within\r\n3x3 around the boom bubble.";
            #endregion

            #region help1
            // Page 1 is shifted right by one manualWidth. For example, with a manualWidth of 720
            // its sprite starts at x = -202 + 720 = 518; after one left swipe the container is at
            // -720, so the sprite lands at -202, where page 0 was.
            UI2DSprite help_1 = helpItemContainer.AddUISprite("help_1", "Help", "help_1_l", 6, new Vector2(UIRoot.list[0].manualWidth * 1, 0), true);
            help_1.pivot = UIWidget.Pivot.TopLeft;
            help_1.transform.localPosition = new Vector3(-202 + UIRoot.list[0].manualWidth * 1, 338, 0);
            helpList.Add(help_1.gameObject);

            UILabel _1_1 = help_1.gameObject.AddTTLabel("help_1_1", Res.Arial, 20);
            _1_1.spacingX = 0;
            _1_1.spacingY = 1;
            _1_1.fontStyle = FontStyle.Bold;
            _1_1.pivot = UIWidget.Pivot.Left;
            _1_1.color = Color.white;
            _1_1.effectStyle = UILabel.Effect.Outline8;
            _1_1.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _1_1.transform.localPosition = new Vector3(96, -46.6f, 0);
            _1_1.text = "Lighting bubble:\r\nClear up all the bubbles in the\r\nsame horizontal line.";

            UILabel _1_2 = help_1.gameObject.AddTTLabel("help_1_2", Res.Arial, 20);
            _1_2.spacingX = 0;
            _1_2.spacingY = 1;
            _1_2.fontStyle = FontStyle.Bold;
            _1_2.pivot = UIWidget.Pivot.Left;
            _1_2.color = Color.white;
            _1_2.effectStyle = UILabel.Effect.Outline8;
            _1_2.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _1_2.transform.localPosition = new Vector3(96, -159, 0);
            _1_2.text = "3-Bubble Swap:\r\nShow an additional exchangeable\r\nbubble near Roundy.";

            UILabel _1_3 = help_1.gameObject.AddTTLabel("help_1_3", Res.Arial, 20);
            _1_3.spacingX = 0;
            _1_3.spacingY = 1;
            _1_3.fontStyle = FontStyle.Bold;
            _1_3.pivot = UIWidget.Pivot.Left;
            _1_3.color = Color.white;
            _1_3.effectStyle = UILabel.Effect.Outline8;
            _1_3.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _1_3.transform.localPosition = new Vector3(96, -266, 0);
            _1_3.text = "Iron ball:\r\nCan crash all the bubbles on the\r\nflying way(including wood),and\r\nthen flies off the screen.";

            UILabel _1_4 = help_1.gameObject.AddTTLabel("help_1_4", Res.Arial, 20);
            _1_4.spacingX = 0;
            _1_4.spacingY = 1;
            _1_4.fontStyle = FontStyle.Bold;
            _1_4.pivot = UIWidget.Pivot.Left;
            _1_4.color = Color.white;
            _1_4.effectStyle = UILabel.Effect.Outline8;
            _1_4.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _1_4.transform.localPosition = new Vector3(96, -379, 0);
            _1_4.text = "Poison bubble:\r\nScores -1000 when hit it.Need to \r\neliminate its surrounding bubbles\r\nto make it fall down.";

            UILabel _1_5 = help_1.gameObject.AddTTLabel("help_1_5", Res.Arial, 20);
            _1_5.spacingX = 0;
            _1_5.spacingY = 1;
            _1_5.fontStyle = FontStyle.Bold;
            _1_5.pivot = UIWidget.Pivot.Left;
            _1_5.color = Color.white;
            _1_5.effectStyle = UILabel.Effect.Outline8;
            _1_5.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _1_5.transform.localPosition = new Vector3(96, -487, 0);
            _1_5.text = "Frozen bubble:\r\nCan't be directly eliminated.Will\r\nbecome the just eliminated bubble\r\nneighboring connect it.";
            #endregion

            #region help2
            // Page 2 is shifted by two manualWidths and comes into view when curIndex reaches 2.
            UI2DSprite help_2 = helpItemContainer.AddUISprite("help_2", "Help", "help_2_l", 6, new Vector2(UIRoot.list[0].manualWidth * 2, 0), true);
            help_2.pivot = UIWidget.Pivot.TopLeft;
            help_2.transform.localPosition = new Vector3(-202 + UIRoot.list[0].manualWidth * 2, 338, 0);
            helpList.Add(help_2.gameObject);

            UILabel _2_1 = help_2.gameObject.AddTTLabel("help_2_1", Res.Arial, 20);
            _2_1.spacingX = 0;
            _2_1.spacingY = 1;
            _2_1.fontStyle = FontStyle.Bold;
            _2_1.pivot = UIWidget.Pivot.Left;
            _2_1.color = Color.white;
            _2_1.effectStyle = UILabel.Effect.Outline8;
            _2_1.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _2_1.transform.localPosition = new Vector3(96, -46.6f, 0);
            _2_1.text = "Stone:\r\nCan't be dropped,only bomb or\r\nlighting can clear it.";

            UILabel _2_2 = help_2.gameObject.AddTTLabel("help_2_2", Res.Arial, 20);
            _2_2.spacingX = 0;
            _2_2.spacingY = 1;
            _2_2.fontStyle = FontStyle.Bold;
            _2_2.pivot = UIWidget.Pivot.Left;
            _2_2.color = Color.white;
            _2_2.effectStyle = UILabel.Effect.Outline8;
            _2_2.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _2_2.transform.localPosition = new Vector3(96, -138.2f, 0);
            _2_2.text = "Devil bubble:\r\nYou will lose your life if you hit\r\nthem.Avoid them.";

            UILabel _2_3 = help_2.gameObject.AddTTLabel("help_2_3", Res.Arial, 20);
            _2_3.spacingX = 0;
            _2_3.spacingY = 1;
            _2_3.fontStyle = FontStyle.Bold;
            _2_3.pivot = UIWidget.Pivot.Left;
            _2_3.color = Color.white;
            _2_3.effectStyle = UILabel.Effect.Outline8;
            _2_3.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _2_3.transform.localPosition = new Vector3(96, -228, 0);
            _2_3.text = "Sponge bubble:\r\nSponge bubbles should be dropped.\r\nThey can absorb the water.";

            UILabel _2_4 = help_2.gameObject.AddTTLabel("help_2_4", Res.Arial, 20);
            _2_4.spacingX = 0;
            _2_4.spacingY = 1;
            _2_4.fontStyle = FontStyle.Bold;
            _2_4.pivot = UIWidget.Pivot.Left;
            _2_4.color = Color.white;
            _2_4.effectStyle = UILabel.Effect.Outline8;
            _2_4.effectColor = new Color(0.2706f, 0.6431f, 0.8431f);
            _2_4.transform.localPosition = new Vector3(96, -321.2f, 0);
            _2_4.text = "Naughty bubble:\r\nThey will add a new bubble after\r\nyou shoot one.Drop them down\r\nASAP!";
            #endregion

            //导航圆点
            dotUnselectSprite = "TRoot".SpriteGet("dot_unselect");
            dotSelectSprite = "TRoot".SpriteGet("dot_select");
            // Centres the dot row on x = 0 with 16-unit spacing; (maxIndex + 1) / 2 is integer
            // division done before the float conversion. With maxIndex 2: 3 / 2 = 1 and 3 is odd,
            // so the start is 1 * -16 = -16 and the dots sit at -16, 0, 16. With maxIndex 3: 4 / 2
            // = 2, minus 0.5 for an even count, gives 1.5 * -16 = -24 and dots at -24, -8, 8, 24.
            Vector2 pos = new Vector2((System.Convert.ToSingle((maxIndex + 1) / 2) + ((maxIndex + 1) % 2 == 0 ? -0.5f : 0f)) * -16, -294);
            dotList = new List<GameObject>();
            for (int i = 0; i <= maxIndex; i++)
            {
                // Every dot starts with the unselected sprite at depth 4 and is laid out 16 units
                // right of the previous one.
                UI2DSprite dot = bg.gameObject.AddUISprite("dot" + i.ToString(), dotUnselectSprite, 4, pos + new Vector2(16 * i, 0));

                GameObject dotLayer = dot.gameObject;
                dotList.Add(dotLayer);
            }
            // Marks dot 0 as selected, since curIndex starts at 0.
            RefreshDotStatus();

            //监听手势的滑动
            EasyTouch.On_SwipeEnd += EasyTouch_On_SwipeEnd;
        }

        /// <summary>
        /// Ignores swipes while a tween runs. A left swipe advances one page unless already on the
        /// last, and a right swipe goes back unless on the first; other swipe types and swipes at
        /// either end change nothing. curIndex changes at once, but the dots change only when the
        /// tween finishes.
        /// </summary>
        void EasyTouch_On_SwipeEnd(Gesture gesture)
        {
            if (IsSwipe)
                return;
            if (gesture.swipe == EasyTouch.SwipeType.Left)
            {
                if (curIndex < maxIndex)
                {
                    IsSwipe = true;
                    curIndex++;
                    // Tweens the container to -manualWidth * curIndex over 0.6 s without snapping;
                    // the completion callback clears IsSwipe and updates the dots.
                    helpItemContainer.transform.DOLocalMoveX(-UIRoot.list[0].manualWidth * curIndex, 0.6f, false).OnComplete(() =>
                    {
                        IsSwipe = false;
                        RefreshDotStatus();
                    });
                }
            }

            // A gesture has a single swipe type, so at most one of the two branches runs per
            // event.
            if (gesture.swipe == EasyTouch.SwipeType.Right)
            {
                if (curIndex > 0)
                {
                    IsSwipe = true;
                    curIndex--;
                    helpItemContainer.transform.DOLocalMoveX(-UIRoot.list[0].manualWidth * curIndex, 0.6f, false).OnComplete(() =>
                    {
                        IsSwipe = false;
                        RefreshDotStatus();
                    });
                }
            }
        }

        /// <summary>
        /// Gives the dot at curIndex the selected sprite and every other dot the unselected one;
        /// each dot object must carry a UI2DSprite for GetComponent to find.
        /// </summary>
        void RefreshDotStatus()
        {
            for (int i = 0; i < dotList.Count; i++)
            {
                GameObject dotObject = dotList[i];
                UI2DSprite dotSprite = dotObject.GetComponent<UI2DSprite>();
                if (i == curIndex)
                {
                    dotSprite.sprite2D = dotSelectSprite;
                }
                else
                {
                    dotSprite.sprite2D = dotUnselectSprite;
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base behaviour and only forwards the flag.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
        }

        /// <summary>
        /// Opens SettingPage only when GameRoot exists and its current layer is "UI"; otherwise it
        /// does nothing.
        /// </summary>
        void OnBackRelease(GameObject go)
        {
            if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                SettingPage.Instance.Show(true);
            }
        }

        /// <summary>
        /// Runs the base update first, then checks each frame for Escape, which on Android is the
        /// back key, and opens SettingPage under the same GameRoot layer condition as
        /// OnBackRelease.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            //返回键响应
            if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                SettingPage.Instance.Show(true);
            }
        }
    }
}
