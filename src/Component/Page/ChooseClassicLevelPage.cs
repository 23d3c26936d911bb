/*
 * Builds and drives the level-select page for classic mode: one lazily created page object holds a
 * grid of 80 level tiles, a stamina counter with an add button and glow, and a star total.
 * Initialize creates every widget once using the scene-1 art. Intial must then be called with a
 * scene number to swap in that scene's art and recompute each tile's lock state and the star
 * count. The stamina display is refreshed by PhysicalValuesRefresh, both from Intial and from the
 * stamina popup through the callback Intial registers. Escape in Update, or OnBackRelease, returns
 * to ChooseScenePage while the current layer is "UI".
 */
namespace Assets.Scripts.Component.Page
{
    using Assets.Scripts.Component.Element;
    using Assets.Scripts.Component.Popup;
    using Assets.Scripts.Data;
    using Assets.Scripts.Util;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class ChooseClassicLevelPage : PageBase
    {
        /// <summary>
        /// Backing field for Instance; it is filled on first access and reused afterwards, so
        /// Initialize runs once per instance.
        /// </summary>
        private static ChooseClassicLevelPage _instance;
        public SceneData CurSceneData;
        /// <summary>
        /// The background and frame sprites start as scene 1 art in Initialize and are replaced per
        /// scene by Intial.
        /// </summary>
        private Sprite bgSprite;
        private UI2DSprite bg;
        private Sprite frameSprite;
        private Sprite frameDarkSprite;
        private NumberEle physicalValuesNumberEle;
        private GameObject physicalValuesAddGo;
        private ButtonEle btnPhysicalValuesAdd;
        private TintAlphaEle tintAlphaEle;
        private UILabel starLabel;
        private List<ClassicLevelEle> classicLevelEleList;
        private GameObject classicLevelGo;
        private UIPanel sceneListPanel;
        /// <summary>
        /// Grid layout for the level tiles: the top-left tile position plus the column and row
        /// spacing used by Initialize.
        /// </summary>
        private Vector3 classicLevelItemTopLeftPosition;
        private float classicLevelItemWidth;
        private float classicLevelItemHeight;

        public static ChooseClassicLevelPage Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // Creates the page under the first UIRoot on the "UI" layer; Initialize has to run
                // before the instance is handed out because every other member uses the widgets it
                // builds.
                _instance = UIRoot.list[0].gameObject.AddGo("ChooseClassicLevelPage", "UI").AddComponent<ChooseClassicLevelPage>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            this.bgSprite = Res.SpriteGet("Background", "Scene_1");
            this.frameSprite = Res.SpriteGet("choose_level", "Scene_1_1");
            this.frameDarkSprite = Res.SpriteGet("choose_level", "Scene_1_2");
            this.bg = base.gameObject.AddUISprite("bg", this.bgSprite, 0, new Vector2(0f, 0f), false);
            UI2DSprite bgtop = base.gameObject.AddUISprite("bgTop", Res.SpriteGet("choose_level", "Scene_1_0"), 14, new Vector2(0f, 400f), false);
            bgtop.pivot = UIWidget.Pivot.Top;
            bgtop.transform.localPosition = new Vector3(0f, 400f, 0f);
            GameObject physicalValuesGo = base.gameObject.AddGo("PhysicalValuesGo", string.Empty);
            physicalValuesGo.transform.localPosition = new Vector3(-134f, 363f, 0f);
            physicalValuesGo.AddUISprite("physicalValuesSprite", "choose_level", "power", 16, new Vector2(0f, 0f), false);
            this.physicalValuesNumberEle = physicalValuesGo.AddGo("physicalValuesNumberEle", string.Empty).AddComponent<NumberEle>();
            this.physicalValuesNumberEle.Initialize();
            // The number element sits inside physicalValuesGo, so this position is relative to the
            // stamina icon at (-134, 363).
            this.physicalValuesNumberEle.transform.localPosition = new Vector3(-6.28f, -3.6f, 0f);
            this.physicalValuesNumberEle.numberLabel.trueTypeFont = Res.Arial;
            this.physicalValuesNumberEle.numberLabel.fontSize = 0x1c;
            this.physicalValuesNumberEle.numberLabel.color = new Color(1f, 0.90196f, 0f);
            this.physicalValuesNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            this.physicalValuesNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
            this.physicalValuesNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
            // Shows the current stamina straight away; Intial later calls PhysicalValuesRefresh,
            // which also sets the button and glow state.
            this.physicalValuesNumberEle.SetNumber(PlayerData.Instance.PhysicalValues);
            this.physicalValuesAddGo = physicalValuesGo.AddGo("physicalValuesAddGo", string.Empty);
            this.btnPhysicalValuesAdd = this.physicalValuesAddGo.AddComponent<ButtonEle>();
            this.btnPhysicalValuesAdd.Initialize(0x10, new Vector2(49.99f, 0f), Res.SpriteGet("Protack", "btn_add"), Res.SpriteGet("Protack", "btn_add_on"), null, true);
            // Tapping the add button opens the stamina popup, but only while stamina is below 5
            // (see OnPhysicalValuesAddRelease).
            this.btnPhysicalValuesAdd.OnRelease += new Action<GameObject>(this.OnPhysicalValuesAddRelease);
            this.tintAlphaEle = physicalValuesGo.AddGo("tintAlphaEle", string.Empty).AddComponent<TintAlphaEle>();
            this.tintAlphaEle.Initialize(Res.SpriteGet("TRoot", "power_glow"), 0x12, 1.8f);
            this.tintAlphaEle.transform.localPosition = new Vector3(0f, 0f, 0f);
            // The glow starts switched off; PhysicalValuesRefresh turns it on when stamina reaches
            // 0 or less.
            this.tintAlphaEle.IsTintAlpha = false;
            UI2DSprite star = base.gameObject.AddUISprite("star", Res.SpriteGet("choose_bg", "xingshuliang"), 0x10, new Vector2(0f, 0f), false);
            star.gameObject.transform.localPosition = new Vector3(140.8f, 362.8f, 0f);
            this.starLabel = star.gameObject.AddTTLabel("starLabel", Res.Arial, 22f, new Vector2(0f, 0f), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            this.starLabel.spacingX = 1;
            this.starLabel.spacingY = 2;
            this.starLabel.fontStyle = FontStyle.Bold;
            this.starLabel.pivot = UIWidget.Pivot.Center;
            this.starLabel.color = new Color(0.490196f, 0.815686f, 0.980392f);
            // Placeholder text until Intial writes the real total.
            this.starLabel.text = "0/0";
            this.starLabel.transform.localPosition = new Vector3(10f, -3f);
            this.classicLevelEleList = new List<ClassicLevelEle>();
            this.classicLevelGo = base.gameObject.AddGo("classicLevelPanel", string.Empty);
            this.classicLevelGo.transform.localPosition = new Vector3(0f, -39f, 0f);
            this.sceneListPanel = this.classicLevelGo.AddScrollView(new Vector2(480f, 720f), 6);
            this.classicLevelItemTopLeftPosition = new Vector3(-172f, 294f, 0f);
            this.classicLevelItemWidth = 115f;
            this.classicLevelItemHeight = 146f;
            // Tiles fill rows of four left to right. For i = 3 the x resets to -172 and y drops by
            // 146, so tile 5 sits at (-172, 148). After 80 tiles (20 rows) curItemPos is at y =
            // 294 - 20*146 = -2626.
            Vector3 curItemPos = this.classicLevelItemTopLeftPosition;
            for (int i = 0; i < 80; i++)
            {
                ClassicLevelEle ele = this.sceneListPanel.gameObject.AddGo("Item", string.Empty).AddComponent<ClassicLevelEle>();
                // Tile numbers are 1-based (1..80), matching the level numbers Intial looks up.
                ele.Initialize(i + 1);
                ele.transform.localPosition = curItemPos;
                if ((i % 4) == 3)
                {
                    curItemPos = new Vector3(this.classicLevelItemTopLeftPosition.x, curItemPos.y - this.classicLevelItemHeight, 0f);
                }
                else
                {
                    curItemPos += new Vector3(this.classicLevelItemWidth, 0f, 0f);
                }
                this.classicLevelEleList.Add(ele);
            }
            // This strip sits 30 units above the empty row after the last tile (y = -2596 for 80
            // tiles). It adds an 80-high, 480-wide widget at the bottom of the scroll content, and
            // its UIDragScrollView collider lets drags that start there scroll the list too.
            GameObject itemBottomGo = this.sceneListPanel.gameObject.AddGo("ItemBottomGo", string.Empty);
            itemBottomGo.transform.localPosition = new Vector3(0f, curItemPos.y + 30f, 0f);
            GameObject item = itemBottomGo.AddGo("Item", string.Empty);
            UIWidget widget = item.AddUISprite("UISprite", (Sprite) null, 2, new Vector2(0f, 0f), false).GetComponent<UIWidget>();
            widget.width = 0x1e0;
            widget.height = 80;
            widget.gameObject.AddComponent<UIDragScrollView>().AddCollider<UIDragScrollView>();
        }

        /// <summary>
        /// Any scene number outside 1..5 is ignored and leaves the page showing whatever it showed
        /// before. A valid number reloads the scene data, the art named after SceneSerial, and the
        /// stamina and star displays, then relocks all 80 tiles.
        /// </summary>
        public void Intial(int SceneSerial)
        {
            if ((SceneSerial < 1) || (SceneSerial > 5))
            {
                return;
            }
            else
            {
                this.CurSceneData = ClassicGameData.Instance.SceneDataGet(SceneSerial);
                this.bgSprite = Res.SpriteGet("Background", $"Scene_{this.CurSceneData.SceneSerial}");
                this.frameSprite = Res.SpriteGet("choose_level", $"Scene_{this.CurSceneData.SceneSerial}_1");
                this.frameDarkSprite = Res.SpriteGet("choose_level", $"Scene_{this.CurSceneData.SceneSerial}_2");
                this.bg.sprite2D = this.bgSprite;
                this.PhysicalValuesRefresh();
                // Registers this page's refresh with the stamina popup, so a change made there
                // updates the counter and button here.
                TipsPhysicalValuePop.Instance.PhysicalValueRefreshAction = new Action(this.PhysicalValuesRefresh);
                this.CurSceneData.TotalStarNumRefresh();
                // The total is shown against a fixed 240.
                this.starLabel.text = $"{this.CurSceneData.TotalStarNum}/{240}";
                // Scrolls the list back to its start, so switching scenes does not keep the old
                // scroll offset.
                this.classicLevelGo.GetComponent<UIScrollView>().ResetPosition();
                for (int i = 0; i < 80; i++)
                {
                    ClassicLevelEle ele = this.classicLevelEleList[i];
                    // d is the previous level (level i, since levels are 1-based) and stays null
                    // for the first tile.
                    SceneLevelData d = null;
                    if (i > 0)
                    {
                        d = this.CurSceneData.SceneLevelDataGet(i);
                    }
                    SceneLevelData data2 = this.CurSceneData.SceneLevelDataGet(i + 1);
                    ele.Intial();
                    // A tile is unlocked if it is the first one, if the previous level data is
                    // null, or if the previous level has at least one star. Example: when level 2
                    // has MaxStarNum 0, tile 3 (i = 2) gets the locked flag and the dark frame.
                    if ((d == null) || (d.MaxStarNum > 0))
                    {
                        ele.Set(this.CurSceneData.SceneSerial, data2.LevelSerial, false, this.frameSprite);
                    }
                    else
                    {
                        ele.Set(this.CurSceneData.SceneSerial, data2.LevelSerial, true, this.frameDarkSprite);
                    }
                }
            }
        }

        /// <summary>
        /// Same return path as Escape in Update; it does nothing unless GameRoot exists and the
        /// current layer is "UI".
        /// </summary>
        private void OnBackRelease(GameObject go)
        {
            if ((GameRoot.Instance != null) && (GameRoot.Instance.CurLayer == "UI"))
            {
                ChooseScenePage.Instance.Show(true);
            }
        }

        private void OnPhysicalValuesAddRelease(GameObject go)
        {
            // The popup opens only below 5 stamina, the same limit at which PhysicalValuesRefresh
            // greys the button. It reads CurSceneData, so Intial must have run first.
            if (PlayerData.Instance.PhysicalValues < 5)
            {
                TipsPhysicalValuePop.Instance.CurCoins = PlayerData.Instance.Coins;
                TipsPhysicalValuePop.Instance.Show(this.CurSceneData.SceneName);
            }
        }

        private void PhysicalValuesRefresh()
        {
            this.physicalValuesNumberEle.SetNumber(PlayerData.Instance.PhysicalValues);
            // At 5 or more the add button shows a grey sprite with no press sprite, no automatic
            // effect and no sound; below 5 the normal sprites, effect and sound come back.
            if (PlayerData.Instance.PhysicalValues >= 5)
            {
                this.btnPhysicalValuesAdd._autoEffect = false;
                this.btnPhysicalValuesAdd.IsPlaySound = false;
                this.btnPhysicalValuesAdd.Sprite = Res.SpriteGet("Protack", "btn_add_grey");
                this.btnPhysicalValuesAdd.PressSprite = null;
            }
            else
            {
                this.btnPhysicalValuesAdd._autoEffect = true;
                this.btnPhysicalValuesAdd.IsPlaySound = true;
                this.btnPhysicalValuesAdd.Sprite = Res.SpriteGet("Protack", "btn_add");
                this.btnPhysicalValuesAdd.PressSprite = Res.SpriteGet("Protack", "btn_add_on");
            }
            // The glow flashes only when stamina is 0 or less.
            if (PlayerData.Instance.PhysicalValues <= 0)
            {
                this.tintAlphaEle.IsTintAlpha = true;
            }
            else
            {
                this.tintAlphaEle.IsTintAlpha = false;
            }
        }

        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly)
            {
                // The clip check keeps the main music from restarting when it is already playing.
                // Nothing changes when music is turned off in the settings.
                if (CommonSetting.Instance.IsMusic && (GameRoot.Instance.BgMusic.clip != GameRoot.Instance.BgClipMain))
                {
                    GameRoot.Instance.BgMusic.clip = GameRoot.Instance.BgClipMain;
                    GameRoot.Instance.BgMusic.loop = true;
                    GameRoot.Instance.BgMusic.Play();
                }
            }
        }

        protected override void Update()
        {
            base.Update();
            // Escape goes back to the scene list only while the current layer is "UI", the same
            // rule as OnBackRelease.
            if (Input.GetKeyDown(KeyCode.Escape) && ((GameRoot.Instance != null) && (GameRoot.Instance.CurLayer == "UI")))
            {
                ChooseScenePage.Instance.Show(true);
            }
        }
    }
}
