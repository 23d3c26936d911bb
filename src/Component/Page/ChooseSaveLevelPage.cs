/*
 * Builds and drives the saved-game level map: one lazily created page shows a tall scrolling
 * background with level buttons placed along a repeating 40-point path. Initialize creates the
 * background tiles, one SaveLevelEle per entry in SaveGameData's save scene, a "coming soon" label
 * and a cloud overlay. Each Show(true) calls Intial, which recomputes lock states from the saved
 * stars and highlights the last unlocked level. Update runs MoveLimit every frame to hold the
 * scroll near the top end, and handles Escape.
 */
namespace Assets.Scripts.Component.Page
{
    using Assets.Scripts.Component.Element;
    using Assets.Scripts.Component.Popup;
    using Assets.Scripts.Data;
    using Assets.Scripts.Util;
    using System.Collections.Generic;
    using UnityEngine;

    public class ChooseSaveLevelPage : PageBase
    {
        /// <summary>
        /// Backing field for Instance; it is filled on first access and reused afterwards.
        /// </summary>
        private static ChooseSaveLevelPage _instance;
        public SceneData CurSceneData;
        private List<SaveLevelEle> saveLevelEleList;
        private GameObject saveLevelGo;
        private UIPanel sceneListPanel;
        private UIScrollView sceneListScrollView;
        private Sprite Sprite_itembg1;
        private Sprite Sprite_itembg2;
        /// <summary>
        /// Positions for 40 level buttons that make up one section of the path; levels past 40
        /// reuse the list with a vertical offset.
        /// </summary>
        private List<Vector3> itemPositions;
        private UILabel comingLabel;
        /// <summary>
        /// A separate panel for the cloud overlay. It is a child of the page, not of the scroll
        /// panel, so it does not move when the list scrolls.
        /// </summary>
        private UIPanel cloudPanel;

        public static ChooseSaveLevelPage Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // Creates the page under the first UIRoot on the "UI" layer and runs Initialize
                // before returning it.
                _instance = UIRoot.list[0].gameObject.AddGo("ChooseSaveLevelPage", "UI").AddComponent<ChooseSaveLevelPage>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            UI2DSprite bg = base.gameObject.AddUISprite("bg", Res.SpriteGet("Background", "Screen_Background_02"), 0, new Vector2(0f, 0f), false);
            this.saveLevelEleList = new List<SaveLevelEle>();
            this.saveLevelGo = base.gameObject.AddGo("saveLevelGo", string.Empty);
            this.saveLevelGo.transform.localPosition = new Vector3(0f, 0f, 0f);
            this.sceneListPanel = this.saveLevelGo.AddScrollView(new Vector2(480f, 800f), 6);
            this.sceneListScrollView = this.sceneListPanel.GetComponent<UIScrollView>();
            this.Sprite_itembg1 = Res.SpriteGet("Background", "Level_Background_02");
            this.Sprite_itembg2 = Res.SpriteGet("Background", "Level_Background_01");
            // Stacks three pairs of 1244-high background tiles, each anchored at its bottom. Trace
            // from y = -400: the first tile sits at -400, the next at -400 + 1243 = 843, and the
            // following pair starts at 843 + 1244 - 80 = 2007. Each pair therefore advances 2407,
            // with a 1-unit overlap inside the pair and 80 units between pairs.
            Vector2 curItemPosition = new Vector2(0f, -400f);
            for (int i = 0; i < 3; i++)
            {
                UI2DSprite item = this.sceneListPanel.gameObject.AddUISprite("itembg1_2DSprite", this.Sprite_itembg1, 0, new Vector2(0f, 0f), false);
                item.pivot = UIWidget.Pivot.Bottom;
                item.transform.localPosition = curItemPosition;
                item.GetComponent<UIWidget>().width = 480;
                item.GetComponent<UIWidget>().height = 1244;
                // Each background tile gets a drag collider, so dragging anywhere on the map
                // scrolls the list.
                item.gameObject.AddComponent<UIDragScrollView>().AddCollider<UIDragScrollView>();
                curItemPosition += new Vector2(0f, item.height - 1);
                UI2DSprite item2 = this.sceneListPanel.gameObject.AddUISprite("itembg2_2DSprite", this.Sprite_itembg2, 1, new Vector2(0f, 0f), false);
                item2.pivot = UIWidget.Pivot.Bottom;
                item2.transform.localPosition = curItemPosition;
                item2.GetComponent<UIWidget>().width = 480;
                item2.GetComponent<UIWidget>().height = 1244;
                item2.gameObject.AddComponent<UIDragScrollView>().AddCollider<UIDragScrollView>();
                curItemPosition += new Vector2(0f, item2.height);
                curItemPosition -= new Vector2(0f, 80f);
            }
            this.itemPositions = new List<Vector3>();
            this.itemPositions.Add(new Vector3(-171f, -242f, 0f));
            this.itemPositions.Add(new Vector3(-31f, -164f, 0f));
            this.itemPositions.Add(new Vector3(101f, -143f, 0f));
            this.itemPositions.Add(new Vector3(193f, -64f, 0f));
            this.itemPositions.Add(new Vector3(100f, 16f, 0f));
            this.itemPositions.Add(new Vector3(-28f, -1f, 0f));
            this.itemPositions.Add(new Vector3(-151f, -3f, 0f));
            this.itemPositions.Add(new Vector3(-167f, 119f, 0f));
            this.itemPositions.Add(new Vector3(-97f, 198f, 0f));
            this.itemPositions.Add(new Vector3(18f, 255f, 0f));
            this.itemPositions.Add(new Vector3(157f, 319f, 0f));
            this.itemPositions.Add(new Vector3(109f, 460f, 0f));
            this.itemPositions.Add(new Vector3(-39f, 451f, 0f));
            this.itemPositions.Add(new Vector3(-142f, 608f, 0f));
            this.itemPositions.Add(new Vector3(-166f, 483f, 0f));
            this.itemPositions.Add(new Vector3(1f, 615f, 0f));
            this.itemPositions.Add(new Vector3(135f, 622f, 0f));
            this.itemPositions.Add(new Vector3(165f, 739f, 0f));
            this.itemPositions.Add(new Vector3(45f, 799f, 0f));
            this.itemPositions.Add(new Vector3(-91f, 826f, 0f));
            this.itemPositions.Add(new Vector3(-30f, 939f, 0f));
            this.itemPositions.Add(new Vector3(146f, 986f, 0f));
            this.itemPositions.Add(new Vector3(82f, 1086f, 0f));
            this.itemPositions.Add(new Vector3(-67f, 1091f, 0f));
            this.itemPositions.Add(new Vector3(-170f, 1156f, 0f));
            this.itemPositions.Add(new Vector3(-40f, 1214f, 0f));
            this.itemPositions.Add(new Vector3(97f, 1241f, 0f));
            this.itemPositions.Add(new Vector3(182f, 1331f, 0f));
            this.itemPositions.Add(new Vector3(87f, 1407f, 0f));
            this.itemPositions.Add(new Vector3(-43f, 1420f, 0f));
            this.itemPositions.Add(new Vector3(-116f, 1545f, 0f));
            this.itemPositions.Add(new Vector3(-192f, 1665f, 0f));
            this.itemPositions.Add(new Vector3(-105f, 1745f, 0f));
            this.itemPositions.Add(new Vector3(-8f, 1682f, 0f));
            this.itemPositions.Add(new Vector3(93f, 1623f, 0f));
            this.itemPositions.Add(new Vector3(181f, 1709f, 0f));
            this.itemPositions.Add(new Vector3(186f, 1829f, 0f));
            this.itemPositions.Add(new Vector3(62f, 1882f, 0f));
            this.itemPositions.Add(new Vector3(-74f, 1890f, 0f));
            this.itemPositions.Add(new Vector3(-172f, 1993f, 0f));
            // Creates one button per saved level, all built locked. Intial sets the real lock
            // state when the page is shown.
            for (int j = 0; j < SaveGameData.Instance.SceneData_Save.SceneLevelDataList.Count; j++)
            {
                SceneLevelData data = SaveGameData.Instance.SceneData_Save.SceneLevelDataList[j];
                SaveLevelEle ele2 = this.sceneListPanel.gameObject.AddGo("Item", string.Empty).AddComponent<SaveLevelEle>();
                ele2.Initialize(j + 1);
                ele2.Intial(SaveGameData.Instance.SceneData_Save.SceneSerial, data.LevelSerial, true);
                float offsetY = 0f;
                // For j below 40 this gives offset 0 either way. Each later block of 40 levels is
                // raised by 2408. Example: j = 45 uses itemPositions[5] = (-28, -1) and lands at
                // (-28, 2407).
                if ((j / 40) > 0)
                {
                    offsetY = (j / 40) * 2408f;
                }
                Vector3 itemPosition = this.itemPositions[j % 40];
                ele2.transform.localPosition = itemPosition + new Vector3(0f, offsetY, 0f);
                this.saveLevelEleList.Add(ele2);
            }
            this.comingLabel = this.sceneListPanel.gameObject.AddTTLabel("comingLabel", Res.Arial, 46f, new Vector2(0f, 0f), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            this.comingLabel.spacingX = 0;
            this.comingLabel.spacingY = 4;
            this.comingLabel.fontStyle = FontStyle.Bold;
            this.comingLabel.pivot = UIWidget.Pivot.Center;
            this.comingLabel.color = new Color(1f, 1f, 1f);
            this.comingLabel.effectStyle = UILabel.Effect.Shadow;
            this.comingLabel.text = Res.WordsGet("words_1", "COMING_SOON", true);
            // Placed high inside the scroll content, so it only shows near the top end of the map;
            // its text comes from the "words_1" table.
            this.comingLabel.transform.localPosition = new Vector3(0f, 5762f);
            GameObject cloudGo = base.gameObject.AddGo("cloudGo", string.Empty);
            this.cloudPanel = cloudGo.AddComponent<UIPanel>();
            this.cloudPanel.depth = 8;
            UI2DSprite spriteFrame = this.cloudPanel.gameObject.AddUISprite("cloudSprite", Res.SpriteGet("choose_savelevel", "cloud"), 1, new Vector2(0f, 0f), false);
            spriteFrame.pivot = UIWidget.Pivot.Top;
            // Anchored at its top edge at y = 402, so the cloud hangs down from the top of the
            // page.
            spriteFrame.transform.localPosition = new Vector3(0f, 402f, 0f);
        }

        /// <summary>
        /// Runs on every Show(true), so lock states follow the latest saved stars each time the
        /// page opens.
        /// </summary>
        public void Intial()
        {
            bool isLocked = true;
            for (int i = 0; i < SaveGameData.Instance.SceneData_Save.SceneLevelDataList.Count; i++)
            {
                SceneLevelData data = SaveGameData.Instance.SceneData_Save.SceneLevelDataList[i];
                // Unlock rule: the first level is always open, and every later level opens once
                // the level before it has at least one star.
                isLocked = true;
                if (i == 0)
                {
                    isLocked = false;
                }
                else if (SaveGameData.Instance.SceneData_Save.SceneLevelDataList[i - 1].MaxStarNum > 0)
                {
                    isLocked = false;
                }
                SaveLevelEle ele = this.saveLevelEleList[i];
                ele.Intial(SaveGameData.Instance.SceneData_Save.SceneSerial, data.LevelSerial, isLocked);
            }
            SaveLevelEle curOpenEle = null;
            // The scan keeps the last unlocked button in list order. Example: if levels 1–3 have
            // stars and level 4 has none, buttons 1–4 are unlocked and button 4 is the one
            // highlighted.
            for (int j = 0; j < this.saveLevelEleList.Count; j++)
            {
                SaveLevelEle ele2 = this.saveLevelEleList[j];
                if (!ele2.IsLocked)
                {
                    curOpenEle = ele2;
                }
            }
            // Stays null only when there are no saved levels, because the first level is always
            // unlocked.
            if (curOpenEle != null)
            {
                curOpenEle.IsTintScale = true;
            }
        }

        /// <summary>
        /// Called each frame from Update. Once saveLevelGo's local y drops below -5446.089,
        /// momentum is cut to 1 and the view is set to vertical drag amount 0.16231173. Otherwise
        /// momentum returns to 40; it is only assigned when it differs.
        /// </summary>
        private void MoveLimit()
        {
            if (this.saveLevelGo.transform.localPosition.y < -5446.089f)
            {
                this.sceneListScrollView.momentumAmount = 1f;
                this.sceneListScrollView.SetDragAmount(0f, 0.16231173f, false);
            }
            else if (this.sceneListScrollView.momentumAmount != 40f)
            {
                this.sceneListScrollView.momentumAmount = 40f;
            }
        }

        /// <summary>
        /// Same return path as Escape in Update, gated on GameRoot existing and the "UI" layer.
        /// </summary>
        private void OnBackRelease(GameObject go)
        {
            if ((GameRoot.Instance != null) && (GameRoot.Instance.CurLayer == "UI"))
            {
                ChooseScenePage.Instance.Show(true);
            }
        }

        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly)
            {
                // The main clip is only set and restarted when music is enabled and that clip is
                // not already loaded.
                if (CommonSetting.Instance.IsMusic && (GameRoot.Instance.BgMusic.clip != GameRoot.Instance.BgClipMain))
                {
                    GameRoot.Instance.BgMusic.clip = GameRoot.Instance.BgClipMain;
                    GameRoot.Instance.BgMusic.loop = true;
                    GameRoot.Instance.BgMusic.Play();
                }
                // Rebuilds the lock states and the highlight after the page becomes visible.
                this.Intial();
            }
        }

        protected override void Update()
        {
            base.Update();
            // Runs before the Escape check, so the scroll limit is applied on every frame,
            // including the frame Escape is pressed.
            this.MoveLimit();
            if (Input.GetKeyDown(KeyCode.Escape) && ((GameRoot.Instance != null) && (GameRoot.Instance.CurLayer == "UI")))
            {
                ChooseScenePage.Instance.Show(true);
            }
        }
    }
}
