/*
 * Builds and runs the classic-mode bubble shooter page. Initialize creates the HUD number
 * displays, star progress element, shoot button, four prop buttons, top line and danger line once
 * per instance. IntialGame re-reads the scene art, role and carried props each time the page is
 * shown. Show with scene and level serials must resolve CurSceneData and CurSceneLevelData before
 * Show(bool) runs IntialGame, which reads them. Input comes through OnPressed and OnMoved: a press
 * snapshots visible grid bubbles into lineCheckList when line of sight is on, and OnMoved hands
 * that list to the aiming line together with the angle it derives from the cursor and player
 * bubble positions.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public partial class ClassicGamePage : BaseGamePage
    {
        /// <summary>
        /// Backing field for Instance. Instance sets it when it first builds the page, and
        /// Show(false) clears it.
        /// </summary>
        private static ClassicGamePage _instance;
        private UI2DSprite top;
        private NumberEle sceneLevelEle;
        private NumberEle moneyEle;
        private NumberEle scoreEle;
        private GameObject leftSide;
        private ScoreStarProcessEle scoreStarProcessEle;
        private Vector3 propContainerGoIntialPosition = new Vector3(0, 0, 0);
        /// <summary>
        /// Free slots for prop buttons. IntialGame gives slot 0 to each prop kind the first time
        /// that kind appears and then removes the slot, so buttons fill the four positions in order
        /// of first appearance.
        /// </summary>
        public List<Vector3> propGoLocalPosition;
        private GameObject propContainerGo;
        /// <summary>
        /// Count of carried prop kind 1. Initialize and IntialGame reset it to zero, and IntialGame
        /// raises it once for each matching entry in ClassicGameConfig.takePros.
        /// </summary>
        private int bobmoNum = 0;
        private GameObject propBobmoGo;
        /// <summary>
        /// Count of carried prop kind 3, kept the same way as bobmoNum.
        /// </summary>
        private int baidaNum = 0;
        private GameObject propBaidaGo;
        /// <summary>
        /// Count of carried prop kind 5, kept the same way as bobmoNum.
        /// </summary>
        private int ironBallNum = 0;
        private GameObject propIronBallGo;
        /// <summary>
        /// Count of carried prop kind 4, kept the same way as bobmoNum.
        /// </summary>
        private int lightningNum = 0;
        private GameObject propLightningGo;
        private bool isDailyChallenge;
        /// <summary>
        /// Column count of the grid. ExsitBubble is indexed [row][column], with rows below
        /// GRID_Y_SIZE and columns below this value.
        /// </summary>
        private int GRID_X_SIZE = 10;
        private int GRID_Y_SIZE = 60;
        /// <summary>
        /// Grid of placed bubbles, null where a cell is empty; IntialGame and OnPressed scan every
        /// cell of it.
        /// </summary>
        private GameObject[][] ExsitBubble;
        /// <summary>
        /// Turned on by the Zebra or Elephants role or by carried prop kind 6; it decides whether
        /// IntialGame builds three swap labels or two.
        /// </summary>
        private bool is3BubbleSwap = false;
        private BubbleKind currentKind;
        private BubbleKind nextKind;
        private GameObject playerSprite;
        private GameObject nextSprite;
        private GameObject thirdSprite;
        private GameObject changeBubbleLabel_1;
        private GameObject changeBubbleLabel_2;
        private GameObject changeBubbleLabel_3;
        /// <summary>
        /// While this is true, OnPressed does nothing at all.
        /// </summary>
        private bool fire;
        private bool isFireForbiddenByRole;
        /// <summary>
        /// Aim angle in radians from the +x axis, ranging from 0 to π as computed by Mathf.Acos in
        /// OnMoved; π/2 points straight up and gives the battery zero rotation.
        /// </summary>
        public float angle;
        private bool setAngle = false;
        private int shootNum;
        private int unAddNum = 0;
        private bool fireIronball;
        private GameObject checkBubble;
        private List<GameObject> nearBombNeighbors = new List<GameObject>();
        private List<GameObject> sameKindNeighbors;//一个buddle周围的所有同色的buddle
        private List<GameObject> fallKindNeighbors;//周围和这个buddle相连接的buddle
        private GameObject newBubble;

        private bool electricEffectStart = false;
        private float eleEffectLastTime = 0;
        /// <summary>
        /// Set by the Hippo or Elephants role or by carried prop kind 2; it enables both the
        /// lineCheckList snapshot in OnPressed and the aiming line update in OnMoved.
        /// </summary>
        private bool isDrawLineOfSight;
        private bool startLineEffect;
        private float lastStartPositionY = 0;
        /// <summary>
        /// Bubbles gathered on each press whose on-screen y is below 400, then passed to
        /// batteryPlayLineVEle.Set on every move.
        /// </summary>
        private List<GameObject> lineCheckList = new List<GameObject>();
        private GameObject dangrousLineGo;
        private Vector3 dangrousLineGoPosition = new Vector3(0, -196f, 0);
        private GameObject topLineGo;
        private Vector3 topLineGoPosition = new Vector3(0, 32f, 0);

        private UI2DSprite topLine2DSprite;
        private bool isCombo = false;
        private bool isFirstSavemeFree;
        private bool usingProtoSave = false;
        /// <summary>
        /// Multiplier in totalBubbleScore: each non-Money starting bubble is worth 100 times this
        /// value, which is 500 at the value 5.
        /// </summary>
        private int starScoreScale = 5;
        /// <summary>
        /// Computed once in IntialGame from the starting grid; for example, 40 starting bubbles
        /// give 40 * 100 * 5 = 20000.
        /// </summary>
        private float totalBubbleScore = 0f;
        private float[] starRate = new float[] { 0.2f, 0.5f, 1.0f };
        private bool[] starEffect = new bool[3];
        private bool isPassEffectPlayed = false;
        private float delayToGameOverPage;
        private bool IsToEndPage;
        /// <summary>
        /// 正在发射的泡泡的颜色
        /// </summary>
        private BubbleKind BubbleKind_1;
        /// <summary>
        /// 在路径上的泡泡
        /// </summary>
        private BubbleKind BubbleKind_2;
        /// <summary>
        /// 第三个可交换泡泡
        /// </summary>
        private BubbleKind BubbleKind_3;
        private LevelData levelData;
        private int bt4GenerateCount;
        private BubbleKind toHandKind;
        private Vector3 localPositionNext;
        private GameObject collisionBubbleSprite;

        private Vector3 gameObjContainerIntialPosition = new Vector3(0f, 312f, 0);
        private Vector3 gameObjContainerTarPosition = new Vector3(0f, 312, 0);
        private float set_t = 0;//设置一个统一的计时器，用于控制播放特效的频率
        private bool getRemoveScore;//泡泡消除后是否已经算分
        private int removeCountHaveGotScore;//已经计算分数的泡泡消除数
        private int removeCountOnFire;//射出的泡泡直接的消除数
        private float set_fall_t = 0;
        private bool getFallScore;
        private int fallCountHaveGotScore;
        private int totalFallCount;
        private bool hasPlayedEffect = false;
        private bool playAddEffect;
        private bool addBubble = false;
        private float bt4GeneratePropScale = 0.6f;
        private float offsetDis = 10f;
        private float Radius = 20f;
        private float offset = -4f;
        private GetScore getscore = new GetScore();
        private bool hasPlayOnce = false;
        private bool setGameOverEffect = true;
        private bool bubbleLyrNeedDown;
        private bool endThisCheck = false;
        private bool moveDown = false;
        private List<GameObject> CheckList = new List<GameObject>();
        private List<GameObject> RemoveList = new List<GameObject>();
        private List<GameObject> FallList = new List<GameObject>();
        private bool moveDownCheck = true;
        private float nowPositionY;

        public static ClassicGamePage Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // Creates a GameObject named ClassicGamePage under the first UIRoot and adds this
                // component. It runs Initialize before returning, so a page obtained here has its
                // widgets built.
                _instance = UIRoot.list[0].gameObject.AddGo("ClassicGamePage", "UI").AddComponent<ClassicGamePage>();
                _instance.Initialize();
                return _instance;
            }
        }

        public bool IsDailyChallenge
        {
            get { return isDailyChallenge; }
        }

        /// <summary>
        /// Builds widgets that last for the whole instance. The shoot button and the prop buttons
        /// start hidden, and IntialGame later shows or places them for each game.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The top bar is the parent of the level, money and score numbers, so their positions
            // below are relative to it.
            top = frontContainer.gameObject.AddUISprite("top", "PlayScreen", "score_puzzle", 102, new Vector2(0, 374), true);
            sceneLevelEle = top.gameObject.AddGo("sceneLevel").AddComponent<NumberEle>();
            sceneLevelEle.Initialize();
            sceneLevelEle.numberLabel.depth = 103;
            sceneLevelEle.numberLabel.fontSize = 16;
            sceneLevelEle.numberLabel.color = new Color(0.96f, 0.96f, 0.96f);
            sceneLevelEle.numberLabel.transform.localPosition = new Vector3(-178, -14, 0);
            moneyEle = top.gameObject.AddGo("money").AddComponent<NumberEle>();
            moneyEle.Initialize();
            moneyEle.numberLabel.depth = 103;
            moneyEle.numberLabel.fontSize = 16;
            moneyEle.numberLabel.color = new Color(1f, 0.9f, 0.0f);
            moneyEle.numberLabel.transform.localPosition = new Vector3(-57f, -2f, 0);
            scoreEle = top.gameObject.AddGo("score").AddComponent<NumberEle>();
            scoreEle.Initialize();
            scoreEle.numberLabel.depth = 103;
            scoreEle.numberLabel.fontSize = 18;
            scoreEle.numberLabel.color = new Color(0.96f, 0.96f, 0.96f);
            scoreEle.numberLabel.transform.localPosition = new Vector3(78, -14, 0);

            leftSide = frontContainer.gameObject.AddGo("leftSide");
            leftSide.transform.localPosition = new Vector3(-207, -240, 0);
            scoreStarProcessEle = leftSide.AddComponent<ScoreStarProcessEle>();
            scoreStarProcessEle.Initialize();

            shootBtnGo = frontContainer.gameObject.AddGo("shootBtnGo");
            ShootBtnEle shootBtnEle = shootBtnGo.AddComponent<ShootBtnEle>();
            shootBtnEle.Intial();
            // Releasing the shoot button fires through OnShoot; IntialGame shows this button only
            // when ShootType is not 1.
            shootBtnEle.ReleaseAction = () => OnShoot();
            shootBtnGo.transform.localPosition = new Vector3(107, -230, 0);
            shootBtnGo.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            shootBtnEle.gameObject.SetActive(false);

            propContainerGo = frontContainer.gameObject.AddGo("propContainerGo");
            propGoLocalPosition = new List<Vector3>();
            propGoLocalPosition.Add(new Vector3(189, -292, 0));
            propGoLocalPosition.Add(new Vector3(189, -240, 0));
            propGoLocalPosition.Add(new Vector3(136, -292, 0));
            propGoLocalPosition.Add(new Vector3(84.4f, -292, 0));
            bobmoNum = 0;
            propBobmoGo = propContainerGo.gameObject.AddGo("propBobmoGo");
            PropBtnEle propBtn1 = propBobmoGo.AddComponent<PropBtnEle>();
            // Every prop button starts at slot 0. Its kind number (1, 3, 5 or 4) matches a case in
            // IntialGame's prop switch, which moves the button to its own slot when that prop is
            // carried.
            propBtn1.Intial(1, propGoLocalPosition[0]);
            propBtn1.PressAction = () => BobmoUsed();
            propBobmoGo.gameObject.SetActive(false);

            baidaNum = 0;
            propBaidaGo = propContainerGo.gameObject.AddGo("propBaidaGo");
            PropBtnEle propBtn2 = propBaidaGo.AddComponent<PropBtnEle>();
            propBtn2.Intial(3, propGoLocalPosition[0]);
            propBtn2.PressAction = () => BaidaUsed();
            propBaidaGo.gameObject.SetActive(false);

            ironBallNum = 0;
            propIronBallGo = propContainerGo.gameObject.AddGo("propIronBallGo");
            PropBtnEle propBtn3 = propIronBallGo.AddComponent<PropBtnEle>();
            propBtn3.Intial(5, propGoLocalPosition[0]);
            propBtn3.PressAction = () => IronBallUsed();
            propIronBallGo.gameObject.SetActive(false);

            lightningNum = 0;
            propLightningGo = propContainerGo.gameObject.AddGo("propLightningGo");
            PropBtnEle propBtn4 = propLightningGo.AddComponent<PropBtnEle>();
            propBtn4.Intial(4, propGoLocalPosition[0]);
            propBtn4.PressAction = () => LightningUsed();
            propLightningGo.gameObject.SetActive(false);

            // The top line is placed inside gameObjContainer, so it moves with that container,
            // unlike the danger line, which sits in backContainer.
            topLine2DSprite = gameObjContainer.AddUISprite("topLineGo", "Background", "Scene_1_4", 102, new Vector2(0, 0), false);
            topLineGo = topLine2DSprite.gameObject;
            topLineGo.transform.localPosition = topLineGoPosition;

            dangrousLineGo = backContainer.gameObject.AddGo("dangrousLine");
            JiGuangEle ele = dangrousLineGo.AddComponent<JiGuangEle>();
            ele.Initialize();
            ele.transform.localPosition = dangrousLineGoPosition;


        }

        /// <summary>
        /// Scene and level data are looked up only when displaying. This must happen before
        /// Show(bool), because IntialGame reads CurSceneData and CurSceneLevelData. Hiding skips
        /// the lookup and goes straight to teardown.
        /// </summary>
        public void Show(bool dispaly, int inSceneSerial, int inLevelSerial)
        {
            if (dispaly)
            {
                CurSceneData = ClassicGameData.Instance.SceneDataGet(inSceneSerial);
                CurSceneSerial = CurSceneData.SceneSerial;
                CurSceneLevelData = CurSceneData.SceneLevelDataGet(inLevelSerial);
                CurLevelSerial = CurSceneLevelData.LevelSerial;
            }

            Show(dispaly);
        }

        /// <summary>
        /// Showing starts a new game. Hiding deactivates and destroys the page and clears
        /// _instance, so a later Instance call builds and initializes a new page.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly)
            {
                IntialGame();
            }
            else
            {
                if (_instance != null)
                {
                    _instance.gameObject.SetActive(false);
                    _instance = null;
                    Destroy(gameObject);
                }
            }
        }

        public override void IntialGame()
        {
            base.IntialGame();
            SceneData nextSceneData = null;
            // The following scene is checked only for scenes 1 to 4; for any other serial,
            // nextSceneData stays null and no tip is shown.
            if (CurSceneData.SceneSerial >= 1 && CurSceneData.SceneSerial <= 4)
            {
                nextSceneData = ClassicGameData.Instance.SceneDataGet(CurSceneData.SceneSerial + 1);
            }

            // The tip appears once per next scene, because IsUnlockTip is set before it is shown.
            // Disabling this component while the popup opens stops its Unity update callbacks for
            // as long as it stays disabled.
            if (nextSceneData != null && !nextSceneData.IsLocked && !nextSceneData.IsUnlockTip)
            {
                nextSceneData.IsUnlockTip = true;
                enabled = false;
                TipsNewScenePop.Instance.Intial(CurSceneData.SceneSerial);
                TipsNewScenePop.Instance.Show(true);
            }

            ClassicGameConfig.Intial();
            ClassicGameConfig.GameIntial();
            // Any ShootType other than 1 shows the shoot button, so firing then goes through
            // OnShoot.
            if (CommonSetting.Instance.ShootType == 1)//点击发射
            {
                shootBtnGo.gameObject.SetActive(false);
            }
            else
            {
                shootBtnGo.gameObject.SetActive(true);
            }
            // Default scenes pick art by scene serial: serial 3, for example, loads Scene_3_1 and
            // Scene_3_2_T, while the hidden next-background layers always use scene 2 art. Other
            // scene types build their sprite names from the enum name plus _border_T, _border_L,
            // _border_R or _line, and use the back_Christmas clip.
            if (sceneType == SceneType.Default)
            {
                bgnext.sprite2D = Res.SpriteGet("Background", "Scene_2_1");
                bg.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_1", CurSceneData.SceneSerial));
                bg_upnext.sprite2D = Res.SpriteGet("Background", "Scene_2_2_T");
                bg_upnext_l.sprite2D = Res.SpriteGet("Background", "Scene_2_2_L");
                bg_upnext_r.sprite2D = Res.SpriteGet("Background", "Scene_2_2_R");
                bg_up.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_2_T", CurSceneData.SceneSerial));
                bg_up_l.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_2_L", CurSceneData.SceneSerial));
                bg_up_r.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_2_R", CurSceneData.SceneSerial));
                topLine2DSprite.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_4", CurSceneData.SceneSerial));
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
                topLine2DSprite.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}_line", sceneType));
                GameRoot.Instance.BgClipGame = Res.AudioClips["back_Christmas"];
            }

            //边框暂时已横屏纵向都显示出来
            bg.gameObject.SetActive(true);
            bg_up.gameObject.SetActive(true);
            bg_up_l.gameObject.SetActive(true);
            bg_up_r.gameObject.SetActive(true);

            // The next-background layers are made transparent and inactive, so only the current
            // scene's background and borders show at the start.
            bgnext.alpha = 0f;
            bg_upnext.alpha = 0f;
            bg_upnext_l.alpha = 0f;
            bg_upnext_r.alpha = 0f;
            bgnext.gameObject.SetActive(false);
            bg_upnext.gameObject.SetActive(false);
            bg_upnext_l.gameObject.SetActive(false);
            bg_upnext_r.gameObject.SetActive(false);

            // Role flags only switch features on. Roundy and unlisted roles change nothing, and a
            // carried prop in the loop below can turn on the same features.
            switch (roleType)
            {
                case RoleType.Roundy:
                    break;
                case RoleType.Hippo:
                    isDrawLineOfSight = true;
                    break;
                case RoleType.Zebra:
                    is3BubbleSwap = true;

                    break;
                case RoleType.Elephants:
                    isDrawLineOfSight = true;
                    is3BubbleSwap = true;
                    break;
                case RoleType.Lion:
                    isFirstSavemeFree = true;
                    break;
                default:
                    break;
            }

            bobmoNum = 0;
            baidaNum = 0;
            ironBallNum = 0;
            lightningNum = 0;
            // For example, takePros {3, 1, 3} moves the kind-3 button to (189, -292) and the
            // kind-1 button to (189, -240), leaving counts of 2 and 1. Only kinds 1, 3, 4 and 5
            // take a slot, each at most once, so the four slots are enough.
            for (int i = 0; i < ClassicGameConfig.takePros.Count; i++)
            {
                int proKind = ClassicGameConfig.takePros[i];
                switch (proKind)
                {
                    case 1://泡泡激光枪   
                        if (bobmoNum == 0)
                        {
                            propBobmoGo.transform.localPosition = propGoLocalPosition[0];
                            propGoLocalPosition.RemoveAt(0);
                        }
                        bobmoNum++;
                        propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);
                        break;
                    case 2://泡泡激光器
                        isDrawLineOfSight = true;
                        break;
                    case 3://泡泡炸弹
                        if (baidaNum == 0)
                        {
                            propBaidaGo.transform.localPosition = propGoLocalPosition[0];
                            propGoLocalPosition.RemoveAt(0);
                        }
                        baidaNum++;
                        propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);
                        break;
                    case 4://泡泡闪电
                        if (lightningNum == 0)
                        {
                            propLightningGo.transform.localPosition = propGoLocalPosition[0];
                            propGoLocalPosition.RemoveAt(0);
                        }
                        lightningNum++;
                        propLightningGo.GetComponent<PropBtnEle>().SetCount(lightningNum);
                        break;
                    case 5://泡泡铁球
                        if (ironBallNum == 0)
                        {
                            propIronBallGo.transform.localPosition = propGoLocalPosition[0];
                            propGoLocalPosition.RemoveAt(0);
                        }
                        ironBallNum++;
                        propIronBallGo.GetComponent<PropBtnEle>().SetCount(ironBallNum);
                        break;
                    case 6:
                        is3BubbleSwap = true;
                        break;
                    default:
                        break;
                }
            }

            // Three-bubble swap builds three labels at scale 0.7; otherwise two labels are built
            // at scale 0.5. All labels share position (-63, -275) and stay hidden until OnPressed
            // shows them.
            if (is3BubbleSwap)
            {
                changeBubbleLabel_1 = gameContainer.gameObject.AddGo("change3_1");
                ChangeEle changeEle1 = changeBubbleLabel_1.AddComponent<ChangeEle>();
                changeEle1.Intial("change3_1");
                changeEle1.transform.localPosition = new Vector3(-63, -275);
                changeEle1.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                changeBubbleLabel_1.gameObject.SetActive(false);
                changeBubbleLabel_2 = gameContainer.gameObject.AddGo("change3_2");
                ChangeEle changeEle2 = changeBubbleLabel_2.AddComponent<ChangeEle>();
                changeEle2.Intial("change3_2");
                changeEle2.transform.localPosition = new Vector3(-63, -275);
                changeEle2.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                changeBubbleLabel_2.gameObject.SetActive(false);
                changeBubbleLabel_3 = gameContainer.gameObject.AddGo("change3_3");
                ChangeEle ele3 = changeBubbleLabel_3.AddComponent<ChangeEle>();
                ele3.Intial("change3_3");
                ele3.transform.localPosition = new Vector3(-63, -275);
                ele3.transform.localScale = new Vector3(0.7f, 0.7f, 1);
                changeBubbleLabel_3.gameObject.SetActive(false);
            }
            else
            {
                changeBubbleLabel_1 = gameContainer.gameObject.AddGo("change2_1");
                ChangeEle changeEle1 = changeBubbleLabel_1.AddComponent<ChangeEle>();
                changeEle1.Intial("change_1");
                changeEle1.transform.localPosition = new Vector3(-63, -275);
                changeEle1.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                changeBubbleLabel_1.gameObject.SetActive(false);
                changeBubbleLabel_2 = gameContainer.gameObject.AddGo("change2_2");
                ChangeEle changeEle2 = changeBubbleLabel_2.AddComponent<ChangeEle>();
                changeEle2.Intial("change_2");
                changeEle2.transform.localPosition = new Vector3(-63, -275);
                changeEle2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                changeBubbleLabel_2.gameObject.SetActive(false);
            }

            // The bubble count below reads ExsitBubble after these two calls.
            HandExsitBubble();

            HandMove();

            // Clears results from any earlier attempt at this level, so stars, score, bonus,
            // record flag and coins all start from zero.
            CurSceneLevelData.StarNum = 0;
            CurSceneLevelData.Score = 0;
            CurSceneLevelData.BonusScore = 0;
            CurSceneLevelData.IsNewRecord = false;
            CurSceneLevelData.GetCoin = 0;
            sceneLevelEle.SetNumber(CurSceneLevelData.LevelSerial);
            moneyEle.SetNumber(PlayerData.Instance.Coins);
            scoreEle.SetNumber(CurSceneLevelData.Score);

            // Counts every filled cell in the 60 by 10 grid except Money bubbles, which are left
            // out of the star score base.
            int bubbleCount = 0;
            for (int i = 0; i < GRID_Y_SIZE; i++)
            {
                for (int j = 0; j < GRID_X_SIZE; j++)
                {
                    if (ExsitBubble[i][j] != null)
                    {
                        if (ExsitBubble[i][j].GetComponent<BubbleEle>().kind != BubbleKind.Money)
                        {
                            bubbleCount++;
                        }
                    }
                }
            }

            totalBubbleScore = bubbleCount * 100 * starScoreScale;

            // With battery bt3 the first bubble is always Special; the next bubble is still drawn
            // from GetBubbleKind.
            if (batteryType == BatteryType.bt3)
            {
                currentKind = BubbleKind.Special;
            }
            else
            {
                currentKind = GetBubbleKind();
            }
            nextKind = GetBubbleKind();
            // Starts aiming straight up, which OnMoved's conversion shows as zero battery
            // rotation.
            angle = Mathf.PI / 2.0f;
            if (CommonSetting.Instance.IsSound)
            {
                AudioSource.PlayClipAtPoint(Res.AudioClips["level_begin"], gameContainer.transform.position);
            }
        }

        /// <summary>
        /// Acts only while fire is false. Once hasPlayedEffect is true it returns early, which also
        /// skips the line-of-sight snapshot.
        /// </summary>
        protected override void OnPressed()
        {
            if (!fire)
            {
                if (hasPlayedEffect)
                {
                    return;
                }
                // The swap zone is cursor y from -320 to -180 with x below -60. Label 1 shows the
                // next bubble's kind, label 2 the current player bubble's kind, and label 3 the
                // third bubble's kind when three-swap is on. A missing sprite leaves that label's
                // earlier color but still shows the label.
                if (cursorGo.transform.localPosition.y <= -180)
                {
                    if (cursorGo.transform.localPosition.y >= -320)
                    {
                        if (cursorGo.transform.localPosition.x < -60)
                        {
                            if (nextSprite != null)
                            {
                                changeBubbleLabel_1.GetComponent<ChangeEle>().SetColor(nextSprite.GetComponent<BubbleEle>().kind);
                            }
                            if (playerSprite != null)
                            {
                                changeBubbleLabel_2.GetComponent<ChangeEle>().SetColor(playerSprite.GetComponent<BubbleEle>().kind);
                            }
                            changeBubbleLabel_1.gameObject.SetActive(true);
                            changeBubbleLabel_2.gameObject.SetActive(true);
                            if (is3BubbleSwap && changeBubbleLabel_3 != null)
                            {
                                if (thirdSprite != null)
                                {
                                    changeBubbleLabel_3.GetComponent<ChangeEle>().SetColor(thirdSprite.GetComponent<BubbleEle>().kind);
                                }
                                changeBubbleLabel_3.gameObject.SetActive(true);
                            }
                        }
                    }
                }

                // Scans from the last row upward and keeps a bubble when its local y plus the
                // container's y is below 400. For example, local -100 with the container at 312
                // gives 212, so the bubble is kept. The list is rebuilt on every press, so it
                // reflects the container's position at that moment.
                if (isDrawLineOfSight)
                {
                    lineCheckList.Clear();
                    for (int i = GRID_Y_SIZE - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < GRID_X_SIZE; j++)
                        {
                            if (ExsitBubble[i][j] != null)
                            {
                                if (ExsitBubble[i][j].transform.localPosition.y + gameObjContainer.transform.localPosition.y < 400)
                                {
                                    lineCheckList.Add(ExsitBubble[i][j]);
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override void OnMoved()
        {
            // Aiming needs both the cursor and the current player bubble; without either, the
            // angle is left unchanged.
            if (cursorGo == null || playerSprite == null)
            {
                return;
            }
            // Both shoot types use the same -190 cutoff. A cursor below it leaves the angle and
            // battery unchanged, and that band overlaps the swap-label zone checked in OnPressed.
            if (CommonSetting.Instance.ShootType == 1)//点击发射
            {
                if (cursorGo.transform.localPosition.y < -190)
                {
                    return;
                }
            }
            else
            {
                if (cursorGo.transform.localPosition.y < -190)
                {
                    return;
                }
            }

            // Euclidean distance between the cursor and the player bubble, used to normalise the x
            // offset.
            float dis = Mathf.Sqrt((cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) *
                (cursorGo.transform.localPosition.y - playerSprite.transform.localPosition.y) +
                (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) *
                (cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x));
            // When the cursor sits exactly on the bubble, the division is skipped and the angle
            // becomes 0, pointing along +x.
            if (dis <= 0)
            {
                angle = 0;
            }
            else
            {
                // Acos of the x offset over the distance gives a value from 0 to π and ignores the
                // sign of the y offset. For example, a cursor 100 to the right and 100 above gives
                // 100 / 141.4 ≈ 0.707 and an angle of π/4.
                angle = Mathf.Acos((cursorGo.transform.localPosition.x - playerSprite.transform.localPosition.x) / dis);
            }
            // Converts to degrees measured from straight up: π/4 gives (π/4 − π/2) · 180 / π =
            // −45, and π/2 gives 0.
            batteryVGo.transform.localEulerAngles = new Vector3(0, 0, Convert.ToSingle((angle - Mathf.PI / 2.0f) * 180 / Mathf.PI));
            if (isDrawLineOfSight)
            {
                // Passes the new angle, the bubbles gathered on the last press, and the
                // container's current y.
                batteryPlayLineVEle.Set(angle, lineCheckList, gameObjContainer.transform.localPosition.y);
            }
        }
    }
}
