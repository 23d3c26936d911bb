/*
 * Sets up the base gameplay page as four stacked NGUI panels holding crossfading background and
 * border sprites, a pause button, role and battery animation objects, and a pointer cursor.
 * Initialize builds these objects once, and IntialGame must run after it to apply the selected
 * scene, role and battery. Each frame, Update turns the left mouse button or touch into press,
 * move and release hooks, then calls GameUpdate for derived pages. BgChangeDetection and
 * BgComplete share bgScore and bgIndex to cycle backgrounds. GetScore turns combo counts and
 * removed or fallen item counts into points.
 */
using System;
using Assets.Scripts.Util;
using UnityEngine;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using DG.Tweening;

namespace Assets.Scripts.Component.Page
{
    public class BaseGamePage : PageBase
    {
        /// <summary>
        /// Points to the page while it is shown and is cleared when it is hidden, so other code
        /// reaches the active game page through it.
        /// </summary>
        public static BaseGamePage Current;
        public UIPanel backContainer;
        public UIPanel middleContainer;
        public UIPanel gameContainer;
        public UIPanel frontContainer;

        /// <summary>
        /// The "next" sprites sit one depth below their current counterparts (0 vs 1, 99 vs 100),
        /// so fading a current sprite out reveals the next one beneath it.
        /// </summary>
        protected UI2DSprite blank;
        protected UI2DSprite bgnext;
        protected UI2DSprite bg_upnext;
        protected UI2DSprite bg_upnext_l;
        protected UI2DSprite bg_upnext_r;
        protected UI2DSprite bg;
        protected UI2DSprite bg_up;
        protected UI2DSprite bg_up_l;
        protected UI2DSprite bg_up_r;

        /// <summary>
        /// Only reset in this class; BgChangeDetection acts once it reaches 50000.
        /// </summary>
        protected int bgScore;
        /// <summary>
        /// Number of the default background now shown, kept in the range 1 to 5.
        /// </summary>
        protected int bgIndex;

        protected SceneType sceneType;

        protected ButtonEle btnPause;

        protected GameObject roleGo;
        protected RoleType roleType = RoleType.Roundy;
        protected Vector3 roleGoIntialPosition;
        protected RolePlayEle rolePlayEle;

        protected GameObject batteryAndBubbleGo;
        protected Vector3 batteryAndBubbleGoIntialPosition=new Vector3 (0 , 0 , 0);

        protected GameObject batteryGo;
        protected BatteryType batteryType;
        protected BatteryPlayEle batteryPlayEle;
        protected GameObject batteryVGo;
        protected BatteryPlayVEle batteryPlayVEle;

        public GameObject batteryPlayLineVGo;
        public BatteryPlayLineVEle batteryPlayLineVEle;

        public GameObject shootBtnGo;

        public SceneData CurSceneData;
        public SceneLevelData CurSceneLevelData;

        public int CurSceneSerial = -1;
        public int CurLevelSerial = -1;

        public GameObject cursorGo;
        public GameObject gameObjContainer;

        private Vector3 posInput;
        private Vector3 posCursor;

        public BaseGamePage()
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            //背景--Panel
            backContainer = this.gameObject.AddGo("BackContainer", string.Empty).AddComponent<UIPanel>();
            // Starting render queues rise from back (1000) through middle (3000) and game (3600)
            // to front (4000), so each panel draws over the ones before it.
            backContainer.renderQueue = UIPanel.RenderQueue.StartAt;
            backContainer.startingRenderQueue = 1000;
            backContainer.clipping = UIDrawCall.Clipping.SoftClip;
            // A 480 by 800 clip centred on the origin puts the screen edges at x = ±240 and y =
            // ±400, which the border positions below rely on.
            backContainer.baseClipRegion = new Vector4(0, 0, 480, 800);//480-800
            //Topcap中间层--Panel
            middleContainer = this.gameObject.AddGo("MiddleContainer", string.Empty).AddComponent<UIPanel>();
            middleContainer.renderQueue = UIPanel.RenderQueue.StartAt;
            middleContainer.startingRenderQueue = 3000;
            middleContainer.clipping = UIDrawCall.Clipping.SoftClip;
            middleContainer.baseClipRegion = new Vector4(0, 0, 480, 800);//480-800
            //游戏--Panel
            gameContainer = this.gameObject.AddGo("gameContainer", string.Empty).AddComponent<UIPanel>();
            gameContainer.renderQueue = UIPanel.RenderQueue.StartAt;
            gameContainer.startingRenderQueue = 3600;
            gameContainer.clipping = UIDrawCall.Clipping.SoftClip;
            gameContainer.baseClipRegion = new Vector4(0, 0, 480, 800);//480-800
            //Topcap前景--Panel
            frontContainer = this.gameObject.AddGo("frontContainer", string.Empty).AddComponent<UIPanel>();
            frontContainer.renderQueue = UIPanel.RenderQueue.StartAt;
            frontContainer.startingRenderQueue = 4000;
            frontContainer.clipping = UIDrawCall.Clipping.SoftClip;
            frontContainer.baseClipRegion = new Vector4(0, 0, 480, 800);//480-800

            //次级图片
            bgnext = backContainer.gameObject.AddUISprite("bgnext", "Background", "Scene_2_1", 0);
            //初级图片
            bg = backContainer.gameObject.AddUISprite("bg", "Background", "Scene_1_1", 1);
            //次级边框
            bg_upnext = frontContainer.gameObject.AddUISprite("bg_upnext", "Background", "Scene_2_2_T",99);
            // The top border hangs down from y = 400, and the side borders rise from y = -399 at x
            // = ±240, framing the clip region.
            bg_upnext.pivot = UIWidget.Pivot.Top;
            bg_upnext.transform.localPosition = new Vector3(0, 400, 0);
            bg_upnext_l = frontContainer.gameObject.AddUISprite("bg_upnext_l", "Background", "Scene_2_2_L", 99);
            bg_upnext_l.pivot = UIWidget.Pivot.BottomLeft;
            bg_upnext_l.transform.localPosition = new Vector3(-240, -399, 0);
            bg_upnext_r = frontContainer.gameObject.AddUISprite("bg_upnext_r", "Background", "Scene_2_2_R", 99);
            bg_upnext_r.pivot = UIWidget.Pivot.BottomRight;
            bg_upnext_r.transform.localPosition = new Vector3(240, -399, 0);
            //初级边框
            bg_up = frontContainer.gameObject.AddUISprite("bg_up", "Background", "Scene_1_2_T", 100);
            bg_up.pivot = UIWidget.Pivot.Top;
            bg_up.transform.localPosition = new Vector3(0, 400, 0);
            bg_up_l = frontContainer.gameObject.AddUISprite("bg_up_l", "Background", "Scene_1_2_L", 100);
            bg_up_l.pivot = UIWidget.Pivot.BottomLeft;
            bg_up_l.transform.localPosition = new Vector3(-240, -399, 0);
            bg_up_r = frontContainer.gameObject.AddUISprite("bg_up_r", "Background", "Scene_1_2_R", 100);
            bg_up_r.pivot = UIWidget.Pivot.BottomRight;
            bg_up_r.transform.localPosition = new Vector3(240, -399, 0);

            //Pause按钮
            btnPause = frontContainer.gameObject.AddGo("btnPause", string.Empty).AddComponent<ButtonEle>();
            btnPause.Initialize(102, new Vector2(208, 375), Res.SpriteGet("PlayScreen", "btn_pause"));
            btnPause.OnRelease += OnPauseRelease;

            //角色动画
            roleGo = UnityEngine.Object.Instantiate(Res.GameObjects["Role"]) as GameObject;
            rolePlayEle = roleGo.GetComponent<RolePlayEle>();
            rolePlayEle.Intial();
            rolePlayEle.SetRole(RoleType.Roundy);
            middleContainer.gameObject.AddGo(roleGo, "Role", string.Empty);
            // The role starts at the configured Roundy position shifted 20 units right, at half
            // scale.
            roleGoIntialPosition = ((Vector3)RoleBatteryConfig.RolePosition[RoleType.Roundy]);
            roleGoIntialPosition += new Vector3(20f, 0f, 0f);
            roleGo.transform.localPosition = roleGoIntialPosition;
            roleGo.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

            //电池动画容器
            batteryAndBubbleGo = gameContainer.gameObject.AddGo("batteryAndBubbleGo", string.Empty);

            
            //电池H动画
            batteryGo = batteryAndBubbleGo.gameObject.AddGo("battery", string.Empty);
            batteryPlayEle = batteryGo.AddComponent<BatteryPlayEle>();
            batteryPlayEle.Intial();

            //电池V动画
            batteryVGo = batteryAndBubbleGo.gameObject.AddGo("batteryV", string.Empty);
            batteryPlayVEle = batteryVGo.AddComponent<BatteryPlayVEle>();
            batteryPlayVEle.Intial();

            //电池竖动画
            batteryPlayLineVGo = batteryAndBubbleGo.gameObject.AddGo("lineVGo",string.Empty);
            // The vertical line animation starts hidden.
            batteryPlayLineVGo.gameObject.SetActive(false);
            batteryPlayLineVEle = batteryPlayLineVGo.AddComponent<BatteryPlayLineVEle>();
            batteryPlayLineVEle.Intial();

            var s = gameContainer.gameObject.AddUISprite("cursor", "TRoot", "lizi1", 100);
            cursorGo = s.gameObject;
            cursorGo.transform.localScale = new Vector3(0.001f, 0.001f, 1);
            gameObjContainer = gameContainer.gameObject.AddGo("gameObjContainer", string.Empty);
            Input.GetMouseButtonDown(0);
        }

        public virtual void IntialGame()
        {
            // Enum.Parse throws if a selected name does not match a member of the enum, so every
            // selectable name must match an enum member exactly.
            sceneType = (SceneType)Enum.Parse(typeof(SceneType), RoleBatteryData.Instance.SceneSelected.Name);
            roleType = (RoleType)Enum.Parse(typeof(RoleType), RoleBatteryData.Instance.RoleSelected.Name);
            batteryType = (BatteryType)Enum.Parse(typeof(BatteryType), RoleBatteryData.Instance.BatterySelected.Name);
            // The Default scene uses the numbered cycle sprites starting at scene 1 with scene 2
            // queued next; any other scene uses its own sprites for both the current and next
            // layers, with no cycle.
            if (sceneType == SceneType.Default)
            {
                bgnext.sprite2D = Res.SpriteGet("Background", "Scene_2_1");
                bg.sprite2D = Res.SpriteGet("Background", "Scene_1_1");

                bg_upnext.sprite2D = Res.SpriteGet("Background", "Scene_2_2_T");
                bg_upnext_l.sprite2D = Res.SpriteGet("Background", "Scene_2_2_L");
                bg_upnext_r.sprite2D = Res.SpriteGet("Background", "Scene_2_2_R");


                bg_up.sprite2D = Res.SpriteGet("Background", "Scene_1_2_T");
                bg_up_l.sprite2D = Res.SpriteGet("Background", "Scene_1_2_L");
                bg_up_r.sprite2D = Res.SpriteGet("Background", "Scene_1_2_R");

                GameRoot.Instance.BgClipGame = Res.AudioClips["background1"];
            }
            else
            {
                bgnext.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType);
                bg.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType);

                bg_upnext.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_T");
                bg_upnext_l.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_L");
                bg_upnext_r.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_R");

                bg_up.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_T");
                bg_up_l.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_L");
                bg_up_r.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_R");
                GameRoot.Instance.BgClipGame = Res.AudioClips["back_Christmas"];
            }

            // The next layers start transparent and inactive so only the current background and
            // borders are visible at the start of a game.
            bgnext.alpha = 0;
            bg_upnext.alpha = 0;
            bg_upnext_l.alpha = 0;
            bg_upnext_r.alpha = 0;
            bgnext.gameObject.SetActive(false);
            bg_upnext.gameObject.SetActive(false);
            bg_upnext_l.gameObject.SetActive(false);
            bg_upnext_r.gameObject.SetActive(false);

            bg.alpha = 1;
            bg_up.alpha = 1;
            bg_up_l.alpha = 1;
            bg_up_r.alpha = 1;

            bgScore = 0;
            // Restarts the cycle at scene 1, matching the Scene_1 sprites placed on the current
            // layer in the Default branch above.
            bgIndex = 1;

            rolePlayEle.SetRole(roleType);
            batteryPlayEle.SetBattery(batteryType);
        }

        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly)
            {
                Current = this;
                // Music is only swapped when enabled and when a different clip is playing, so
                // showing the page again does not restart a track already playing.
                if (CommonSetting.Instance.IsMusic && GameRoot.Instance.BgMusic.clip != GameRoot.Instance.BgClipGame)
                {
                    GameRoot.Instance.BgMusic.clip = GameRoot.Instance.BgClipGame;
                    GameRoot.Instance.BgMusic.loop = true;
                    GameRoot.Instance.BgMusic.Play();
                }
            }
            else
            {
                Current = null;
            }
        }

        /// <summary>
        /// For a non-Default scene, reaching 50000 only resets the score and reapplies the scene's
        /// sprites at full opacity. For Default, it advances bgIndex and fades the current layers
        /// out over one second, revealing the next layers that are activated underneath at full
        /// opacity.
        /// </summary>
        protected void BgChangeDetection()
        {
            if (bgScore >= 50000)
            {
                if (sceneType != SceneType.Default)
                {
                    //设置背景为当前选择背景
                    bgScore = 0;
                    bgIndex = 1;

                    bgnext.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType);
                    bg.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType);
                    bg_upnext.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_T");
                    bg_upnext_l.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_L");
                    bg_upnext_r.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_T");

                    bg_up.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_T");
                    bg_up_l.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_L");
                    bg_up_r.sprite2D = Res.SpriteGet("Background", "Scene_" + sceneType + "_border_R");


                    bgnext.alpha = 0;
                    bg_upnext.alpha = 0;
                    bg_upnext_l.alpha = 0;
                    bg_upnext_r.alpha = 0;

                    bg.alpha = 1;
                    bg_up.alpha = 1;
                    bg_up_l.alpha = 1;
                    bg_up_r.alpha = 1;
                }
                else
                {
                    bgScore = 0;
                    // Wraps after 5, so the cycle runs 1, 2, 3, 4, 5, 1, with bgIndex now naming
                    // the scene the next layer already shows.
                    bgIndex += 1;
                    if (bgIndex > 5)
                    {
                        bgIndex = 1;
                    }

                    bg.alpha = 1;
                    DG.Tweening.TweenCallback callbackBg = BgComplete;
                    // Fades bg's alpha from 1 to 0 over one second and calls BgComplete when done.
                    DOTween.To(() => bg.alpha, x => bg.alpha = x, 0, 1).OnComplete(callbackBg);

                    bgnext.alpha = 1;
                    bgnext.gameObject.SetActive(true);

                    bg_up.alpha = 1;
                    bg_up_l.alpha = 1;
                    bg_up_r.alpha = 1;

                    DG.Tweening.TweenCallback callbackBgUp = BgComplete;
                    DOTween.To(() => bg_up.alpha, x => bg_up.alpha = x, 0, 1).OnComplete(callbackBgUp);

                    DG.Tweening.TweenCallback callbackUpL = BgComplete;
                    DOTween.To(() => bg_up_l.alpha, x => bg_up_l.alpha = x, 0, 1).OnComplete(callbackUpL);

                    DG.Tweening.TweenCallback callbackUpR = BgComplete;
                    DOTween.To(() => bg_up_r.alpha, x => bg_up_r.alpha = x, 0, 1).OnComplete(callbackUpR);

                    bg_upnext.alpha = 1;
                    bg_upnext_l.alpha = 1;
                    bg_upnext_r.alpha = 1;
                    bg_upnext .gameObject.SetActive(true);
                    bg_upnext_l.gameObject.SetActive(true);
                    bg_upnext_r.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Runs when each of the four fade tweens finishes, so up to four times per change; each
        /// run sets the same sprites from bgIndex. It moves the scene now shown on the next layer
        /// onto the current layer at full opacity and loads the following scene into the hidden
        /// next layer. Example: bgIndex 2 gives current Scene_2 and next Scene_3; bgIndex 5 gives
        /// current Scene_5 and next Scene_1.
        /// </summary>
        protected void BgComplete()
        {
            int index = bgIndex + 1;
            if (index > 5)
            {
                index = 1;
            }

            bg.sprite2D = Res.SpriteGet("Background", "Scene_" + bgIndex + "_1");
            bg.alpha = 1;
            bg_up.sprite2D = Res.SpriteGet("Background", "Scene_" + bgIndex + "_2_T");
            bg_up.alpha = 1;
            bg_up_l.sprite2D = Res.SpriteGet("Background", "Scene_" + bgIndex + "_2_L");
            bg_up_l.alpha = 1;
            bg_up_r.sprite2D = Res.SpriteGet("Background", "Scene_" + bgIndex + "_2_R");
            bg_up_r.alpha = 1;

            bgnext.sprite2D = Res.SpriteGet("Background", "Scene_" + index + "_1");
            bgnext.alpha = 1;
            bgnext.gameObject.SetActive(false);

            bg_upnext.sprite2D = Res.SpriteGet("Background", "Scene_" + index + "_2_T");
            bg_upnext.alpha = 1;
            bg_upnext.gameObject.SetActive(false);

            bg_upnext_l.sprite2D = Res.SpriteGet("Background", "Scene_" + index + "_2_L");
            bg_upnext_l.alpha = 1;
            bg_upnext_l.gameObject.SetActive(false);

            bg_upnext_r.sprite2D = Res.SpriteGet("Background", "Scene_" + index + "_2_R");
            bg_upnext_r.alpha = 1;
            bg_upnext_r.gameObject.SetActive(false);
        }

        protected virtual void OnPauseRelease(GameObject go)
        {
            PausePop.Instance.Show(true);
        }

        protected virtual void OnPressed()
        {
        }

        protected virtual void OnMoved()
        {
        }

        protected virtual void OnReleased()
        {
        }

        /// <summary>
        /// Pointer position is converted to world space only when the camera exists, and the
        /// matching hook is skipped otherwise. On the press frame GetMouseButton is also true, so
        /// OnPressed and then OnMoved both run. GameUpdate runs every frame whatever the input.
        /// </summary>
        protected override void Update()
        {
            posInput = Input.mousePosition;

            if (Input.GetMouseButtonDown(0))
            {
                if (GameRoot.Instance.Camera.camera != null)
                {
                    posCursor = GameRoot.Instance.Camera.camera.ScreenToWorldPoint(posInput);
                    cursorGo.transform.position = posCursor;
                    OnPressed();
                }
            }

            if (Input.GetMouseButton(0))
            {
                if (GameRoot.Instance.Camera.camera != null)
                {
                    posCursor = GameRoot.Instance.Camera.camera.ScreenToWorldPoint(posInput);
                    cursorGo.transform.position = posCursor;
                    OnMoved();
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                if (GameRoot.Instance.Camera.camera != null)
                {
                    posCursor = GameRoot.Instance.Camera.camera.ScreenToWorldPoint(posInput);
                    cursorGo.transform.position = posCursor;
                    OnReleased();
                }
            }

            GameUpdate();
        }

        protected virtual void GameUpdate()
        {
        }
    }

    /// <summary>
    /// Computes points from a combo count and from counts of removed or fallen items.
    /// </summary>
    public class GetScore
    {
        private int combo;
        public int Combo
        {
            get
            { return combo; }
            set
            { combo = value; }
        }
        /// <summary>
        /// Combo 0 or less scores 0, 1 scores 100, 2 scores 200, and from 3 on it adds 500 per
        /// step: 3 scores 500, 4 scores 1000, 5 scores 1500.
        /// </summary>
        public int GetComboScore()
        {
            if (Combo <= 0)
            { return 0; }
            else if (Combo < 3)
            {
                return Combo == 1 ? 100 : 200;
            }
            else
            {
                return 500 + ((Combo - 3) * 500);
            }
        }
        /// <summary>
        /// Adds the per-item value for items 1 to num. Example: num 5 gives 100+100+100+200+300 =
        /// 800, and num 0 or less gives 0.
        /// </summary>
        public int GetShootScore(int num)
        {
            int score = 0;
            for (int i = 1; i <= num; i++)
            {
                score += GetRemoveScoreByCount(i);
            }
            return score;
        }
        /// <summary>
        /// The first three items are worth 100 each, and from the fourth on item n is worth
        /// (n-2)*100, so 4 gives 200 and 5 gives 300.
        /// </summary>
        public int GetRemoveScoreByCount(int count)
        {
            if (count < 1)
            { return 0; }
            if (count >= 1 && count <= 3)
            { return 100; }
            return (count - 2) * 100;
        }
        public int GetFallScore(int num)
        {
            // Gives 100 times the triangular number of num, i.e. 100 for the first item, 200 for
            // the second and so on. Example: num 3 gives 100*(4*3/2) = 600. The product of
            // consecutive integers is even, so the division is exact.
            return 100 * ((1 + num) * num / 2);
        }
        /// <summary>
        /// Like GetShootScore(num), but sums only items startIndex+1 to num. Example: num 5,
        /// startIndex 3 gives 200+300 = 500, and startIndex equal to num gives 0.
        /// </summary>
        public int GetShootScore(int num, int startIndex)
        {
            int score = 0;
            for (int i = startIndex + 1; i <= num; i++)
            {
                score += GetRemoveScoreByCount(i);
            }
            return score;
        }
        public int GetFallScore(int num, int startIndex)
        {
            // Closed form for 100 times the sum of k for k from startIndex+1 to num. Example: num
            // 4, startIndex 1 gives 100*(6*3/2) = 900 = 100*(2+3+4). The two factors differ in
            // parity, so the division is exact.
            return 100 * ((startIndex + num + 1) * (num - startIndex) / 2);

        }

    }
}
