  /*
   * Builds and runs the classic save-mode bubble shooting page as a lazily created singleton. The
   * Instance getter makes the page object, adds this component and calls Initialize once.
   * Initialize lays out the top score bar, the star progress bar, the fire button, six prop slots,
   * the top line, the remaining-shot counter and the water element. Show(bool, int, int) first
   * resolves the chosen scene and level from SaveGameData, then Show(bool) starts the round
   * through IntialGame. Hiding the page clears the static instance and destroys its object, so the
   * next Instance access builds a fresh page and runs Initialize again.
   */
  using System;
  using System.Collections.Generic;
  using Assets.Scripts.Component.Element;
  using Assets.Scripts.Data;
  using Assets.Scripts.Util;
  using UnityEngine;
  
  namespace Assets.Scripts.Component.Page
  {
      public partial class ClassicSaveGamePage : BaseGamePage
      {
          /// <summary>
          /// Backing field of Instance. It is set on first access and reset to null by Show(false),
          /// which also destroys the page object.
          /// </summary>
          private static ClassicSaveGamePage _instance;
  
          #region UI elements
  
          private UI2DSprite top;
          private NumberEle sceneLevelEle;
          private NumberEle moneyEle;
          private NumberEle scoreEle;
  
          private GameObject leftSide;
          private ScoreStarProcessEle scoreStarProcessEle;
          /// <summary>
          /// Six fixed slot positions for prop buttons, filled by Initialize in the order
          /// propGoLocalPosition_1 to _6. Index 0 is the lower-right slot (189, -292), where the
          /// buy button and every prop button are first placed.
          /// </summary>
          public List<Vector3> propGoLocalPosition;
  
          public Vector3 propGoLocalPosition_1;
  
          public Vector3 propGoLocalPosition_2;
  
          public Vector3 propGoLocalPosition_3;
  
          public Vector3 propGoLocalPosition_4;
  
          public Vector3 propGoLocalPosition_5;
  
          public Vector3 propGoLocalPosition_6;
  
          // Parent object of all property buttons to control towards or not
          private GameObject propContainerGo;
  
          // Original location of propContainerGo
          private Vector3 propContainerGoIntialPosition = new Vector3(0, 0, 0);
  
          private GameObject propBuyGo;
  
          // Number of bombs
          private int bobmoNum = 0;
          private GameObject propBobmoGo;
  
          // Number of wands left
          private int baidaNum = 0;
          private GameObject propBaidaGo;
  
          // Number of iron bubbles left
          private int ironBallNum = 0;
          private GameObject propIronBallGo;
  
          // Number of lightning
          private int lightningNum = 0;
          private GameObject propLightningGo;
  
          // Number of same sign eliminator
          private int sameRemoveNum = 0;
          private GameObject propSameRemoveGo;
  
          private bool isDailyChallenge = false;
  
          #endregion
  
          private GameObject[][] ExsitBubble;
          private int GRID_X_SIZE = 10;
          private int GRID_Y_SIZE = 60;
  
          private bool isToxicDisabled;
          private bool isToxicPlusDisabled;
          private bool isAutoShootDisabled;
          private bool isWaterDisabled;
          private bool is3BubbleSwap;
  
          private BubbleKind currentKind;
          private BubbleKind nextKind;
          private GameObject playerSprite;
          private GameObject nextSprite;
          private GameObject thirdSprite;
          private GameObject changeBubbleLabel_1;
          private GameObject changeBubbleLabel_2;
          private GameObject changeBubbleLabel_3;
  
          private bool fire = false;
  
          private bool isFireForbiddenByRole = false;
  
          public float angle = 90;
          private bool setAngle = false;
  
          private int RemainShootNum = 0;
          private RemainShootNumEle remainShootNumEle;
          private int shootNum = 0;
  
          private bool fireIronball = false;
  
          private GameObject checkBubble;
          // Store the actual collected data of the collection
          List<GameObject> sameKindNeighbors;
          /// <summary>
          /// Unlike sameKindNeighbors and fallKindNeighbors, this list is created together with the
          /// page, so it is non-null from construction.
          /// </summary>
          List<GameObject> nearBombNeighbors = new List<GameObject>();
          List<GameObject> fallKindNeighbors;
  
          private GameObject newBubble;
  
          // Used to control the time of the sound effect
          private bool electricEffectStart = false;
          private float eleEffectLastTime = 0;
  
          // Is there time to draw a line of sight to determine if you hit the wall?
          private bool isDrawLineOfSight = false;
  
          List<GameObject> lineCheckList = new List<GameObject>();
  
          // Controlling whether the layer should move down or, after removing the bubble, play an animation for a certain period of time
          private bool bubbleLyrNeedMove = false;
  
          // Top line of the bubble area, depth 102
          private GameObject topLineGo;
  
          private UI2DSprite topLine2DSprite;
  
          // Top black line location, needs to be changed while the current level is changing
          private Vector3 topLineGoPosition = new Vector3(0, 32, 0);
          
          private bool isCombo = false;
  
          // Whether or not this is the first time to play for the current round
          private bool isFirstSavemeFree = true;
  
          private bool usingProtoSave = false;
          public GameObject waterGo;
          public WaterEle waterEle;
          #region Game Score
  
          // The total score of the bubble clearing process
          private float totalBubbleScore;
          private int starScoreScale = 6;
          /// <summary>
          /// Three fractions, one per star, in rising order: 0.25, about 0.667 and 1. starEffect
          /// holds a matching flag for each of the same three stars, so both arrays must keep the
          /// same length.
          /// </summary>
          private float[] starRate = new[] {0.25f, 2f / 3f, 1f};
          private bool[] starEffect = new bool[3];
          private bool isPassEffectPlayed = false;
          private float delayToGameOverPage = 0;
          private bool IsToEndPage;
  
          #endregion
  
          // String of bubble types in the current scene
          private BubbleKind BubbleKind_1;
  
          private BubbleKind BubbleKind_2;
  
          private BubbleKind BubbleKind_3;
  
          #region saveme round
  
          private SaveLevelData levelData;
  
          /// <summary>
          /// The initial and target positions of gameObjContainer both start at (0, 312, 0), so
          /// there is no offset between them until one of them is changed.
          /// </summary>
          private Vector3 gameObjContainerIntialPosition = new Vector3(0, 312, 0);
  
          private Vector3 gameObjContainerTarPosition = new Vector3(0, 312, 0);
  
          private int propAddShootTotalBubble = 0;
  
          // Number of increased bubbles
          private int bt4GenerateCount = 0;
  
          // New prop scale added for bubble bird
          private float bt4GeneratePropScale = 0.6f;
  
          private BubbleKind toHandKind;
          private float offsetDis = 10;
          private float Radius = 20;
          private float offset = -4; // Eliminating gaps
          private Vector3 localPositionNext;
          private GameObject collisionBubbleSprite;
          GetScore getscore=new GetScore();
          private float set_t;
  
          // Ready to remove the bubble
          private bool getRemoveScore = false;
  
          // The amount of stars has been acquired
          private int removeCountHaveGotScore = 0;
  
          // Record the number of bubbles that hit the wall
          private int removeCountOnFire;
  
          private float set_fall_t;
          // Get the stars for cutting off the bubble at regular intervals after the bubble has been eliminated
          private bool getFallScore = false;
  
          // Number of falling bubbles that have been obtained
          private int fallCountHaveGotScore = 0;
  
          // Count the number of falling bubbles
          private int totalFallCount = 0;
          private bool setGameOverEffect = true;
          private List<GameObject> CheckList = new List<GameObject>();
          private List<GameObject> RemoveList = new List<GameObject>();
          private List<GameObject> FallList = new List<GameObject>();
          private List<GameObject> fallSpongeList = new List<GameObject>();
          private int RoundySaveDepth = 20;
  
          // Whether or not we need an AI emitter job
          private bool needAutoShoot = false;
  
          // AI is currently processing shot action
          private bool isDoingAutoShoot = false;
  
          // Record the number of firing times that AI performed, used to end AI firing when the number of times + 1 reaches the remaining shooting count
          private int DoingAutoShootCount = 0;
  
          /// <summary>
          /// Keyed by bubble GameObject, so each bubble can hold at most one flag at a time.
          /// </summary>
          private Dictionary<GameObject, bool> autoShootPlaySoundDictionary = new Dictionary<GameObject, bool>();
  
          private List<GameObject> autoShootPlaySoundList;
  
          /// <summary>
          /// Nine bubble kinds in a fixed order. The list is built once per page instance and is
          /// not shared between pages.
          /// </summary>
          private List<BubbleKind> randomAutoShootKindList = new List<BubbleKind>()
          {
              BubbleKind.Yellow,
              BubbleKind.Red,
              BubbleKind.Green,
              BubbleKind.Purple,
              BubbleKind.Dark,
              BubbleKind.LightBlue,
              BubbleKind.LightRed,
              BubbleKind.Blue,
              BubbleKind.Orange,
          };
  
          private bool hasPlayedEffect = false;
          private bool playAddEffect = false;
          private bool addBubble = false;
          private bool hasPlayOnce = false;
          private bool willHitToxicPlusBubble;
          private float HitToxicPlusBubbleDelay = 0.4f;
          private bool hitToxicPlusBubble;
          private int PassRemainShootBubbleCount;
          private bool firstShootLeftBubble = true;
          private float shootLeftBubbleDelay = 0.07f;
          private bool shootLeftBubbleComplete = false;
          #endregion
  
          #region getter and setter
          /// <summary>
          /// Lazily creates the page. On first access it adds a child named ClassicSaveGamePage
          /// under the first UIRoot, attaches this component and calls Initialize before returning
          /// it. Once Show(false) has nulled _instance, the next access builds a new page and runs
          /// Initialize again.
          /// </summary>
          public static ClassicSaveGamePage Instance
          {
              get
              {
                  if (_instance != null)
                  {
                      return _instance;
                  }
                  // Indexing UIRoot.list[0] requires at least one UIRoot in the list. The new page
                  // is parented to the first one.
                  _instance = UIRoot.list[0].gameObject.AddGo("ClassicSaveGamePage", "UI").AddComponent<ClassicSaveGamePage>();
                  // Initialize runs before the instance is returned, so a caller of Instance gets
                  // a page whose UI elements are already built.
                  _instance.Initialize();
                  return _instance;
              }
          }
  
          /// <summary>
          /// Read-only view of isDailyChallenge; callers cannot change the flag through this
          /// property.
          /// </summary>
          public bool IsDailyChallenge
          {
              get { return isDailyChallenge; }
          }
          #endregion
          /// <summary>
          /// Resets bubbleLyrNeedMove, so code that checks it no longer treats the bubble layer as
          /// moving or playing its post-removal animation.
          /// </summary>
          private void bubbleLyrMoveComplete()
          {
              bubbleLyrNeedMove = false;
  
          }
  
          /// <summary>
          /// Builds each element of the page once per page object. Round setup is left to Show,
          /// which calls IntialGame. Score labels are children of the top bar, so they move with
          /// it. The buttons, props and water sit on frontContainer, and the top line sits on
          /// gameObjContainer.
          /// </summary>
          public override void Initialize()
          {
              // The base page is set up first, before any element is added to frontContainer,
              // gameObjContainer or batteryAndBubbleGo here.
              base.Initialize();
              #region  UI For the top half of the screen
  
              // Top bar for this scene
              top = frontContainer.AddUISprite("top", "PlayScreen", "score_puzzle", 102, new Vector2(0, 374));
  
              sceneLevelEle = top.AddGo("sceneLevel").AddComponent<NumberEle>();
              sceneLevelEle.Initialize();
              // Depth 103 draws each number label above the top bar sprite, which is added at
              // depth 102.
              sceneLevelEle.numberLabel.depth = 103;
              sceneLevelEle.numberLabel.fontSize = 16;
              // 245/255 on every channel gives a near-white label. The money label below instead
              // uses (255, 230, 0)/255, a yellow.
              sceneLevelEle.numberLabel.color = new Color(245f / 255, 245f / 255, 245f / 255);
              sceneLevelEle.numberLabel.transform.localPosition = new Vector3(-178, -14, 0);
  
              moneyEle = top.AddGo("money").AddComponent<NumberEle>();
              moneyEle.Initialize();
              moneyEle.numberLabel.depth = 103;
              moneyEle.numberLabel.fontSize = 16;
              moneyEle.numberLabel.color = new Color(255f / 255, 230f / 255, 0f / 255);
              moneyEle.numberLabel.transform.localPosition = new Vector3(-57, -2, 0);
  
              scoreEle = top.AddGo("score").AddComponent<NumberEle>();
              scoreEle.Initialize();
              scoreEle.numberLabel.depth = 103;
              scoreEle.numberLabel.fontSize = 18;
              scoreEle.numberLabel.color = new Color(245f /255, 245f/255,245f/255);
              scoreEle.numberLabel.transform.localPosition = new Vector3(78,-14, 0);
  
              #endregion
  
              #region UI for the bottom half of the screen
  
              // The star progress element is a component on leftSide, placed at (-207, -240), so
              // it is positioned relative to that point.
              leftSide = frontContainer.AddGo("leftSide");
              leftSide.transform.localPosition = new Vector3(-207, -240, 0);
              scoreStarProcessEle = leftSide.AddComponent<ScoreStarProcessEle>();
              scoreStarProcessEle.Initialize();
              // Fire button
              shootBtnGo = frontContainer.AddGo("shootBtnGo");
              var shootBtnEle = shootBtnGo.AddComponent<ShootBtnEle>();
              shootBtnEle.Intial();
              // Releasing the fire button calls OnShoot. The button is created inactive, so it
              // neither shows nor takes input until it is activated.
              shootBtnEle.ReleaseAction = OnShoot;
              shootBtnGo.transform.localPosition = new Vector3(107, -230, 0);
              shootBtnGo.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
              shootBtnEle.gameObject.SetActive(false);
              //propcontainer
              propContainerGo = frontContainer.AddGo("propContainerGo");
              // A new list is built on each Initialize, so the slots always hold these six values.
              // Each public _N field keeps its own copy of the slot added right after it. The x
              // values 189, 136 and 84.4 form three columns, and the y values -292 and -240 form
              // two rows.
              propGoLocalPosition = new List<Vector3>();
              propGoLocalPosition_1 = new Vector3(189, -292, 0);
              propGoLocalPosition.Add(propGoLocalPosition_1);
              propGoLocalPosition_2 = new Vector3(189, -240, 0);
              propGoLocalPosition.Add(propGoLocalPosition_2);
              propGoLocalPosition_3 = new Vector3(136, -292, 0);
              propGoLocalPosition.Add(propGoLocalPosition_3);
              propGoLocalPosition_4 = new Vector3(84.4f, -292, 0);
              propGoLocalPosition.Add(propGoLocalPosition_4);
              propGoLocalPosition_5 = new Vector3(136, -240, 0);
              propGoLocalPosition.Add(propGoLocalPosition_5);
              propGoLocalPosition_6 = new Vector3(84.4f, -240, 0);
              propGoLocalPosition.Add(propGoLocalPosition_6);
                  
              // Buy props button
              propBuyGo = propContainerGo.gameObject.AddGo("propBuyGo");
              ButtonEle tempBuyBt = propBuyGo.AddComponent<ButtonEle>();
              tempBuyBt.Initialize(2, new Vector2(0, 0),
                  Res.SpriteGet("PlayScreen", "btn_addprops", false),
                  Res.SpriteGet("PlayScreen", "btn_addprops_on", false), null, true);
              // The buy button and all five prop buttons below are placed at slot 0, the same
              // point. The prop buttons start inactive, so at first only the buy button is visible
              // there.
              tempBuyBt.transform.localPosition = propGoLocalPosition[0];
              tempBuyBt._backSprite.depth = 30;
              tempBuyBt.OnRelease += PropBuy;
  
              // Bomb button
              bobmoNum = 0;
              // Each prop's count is set to 0 before its button is made. Each PropBtnEle gets its
              // own type number, slot 0 and press handler; pressing this one calls BombUsed.
              propBobmoGo = propContainerGo.gameObject.AddGo("propBobmoGo");
              var bombEle = propBobmoGo.AddComponent<PropBtnEle>();
              bombEle.Intial(1,propGoLocalPosition[0]);
              bombEle.buttonEle._backSprite.depth = 30;
              bombEle.PressAction = BombUsed;
              propBobmoGo.gameObject.SetActive(false);
              
              // Wand button
              baidaNum = 0;
              // Same pattern as the bomb button: the count is cleared, then the button is built
              // hidden at slot 0, and pressing it calls BaidaUsed.
              propBaidaGo = propContainerGo.gameObject.AddGo("propBaidaGo");
              var baidaEle = propBaidaGo.AddComponent<PropBtnEle>();
              baidaEle.Intial(3, propGoLocalPosition[0]);
              baidaEle.buttonEle._backSprite.depth = 30;
              baidaEle.PressAction = BaidaUsed;
              propBaidaGo.gameObject.SetActive(false);
              
              // Iron ball
              ironBallNum = 0;
              // Same pattern again; pressing this button calls IronBallUsed.
              propIronBallGo = propContainerGo.gameObject.AddGo("propIronBallGo");
              var ironBallEle = propIronBallGo.AddComponent<PropBtnEle>();
              ironBallEle.Intial(5, propGoLocalPosition[0]);
              ironBallEle.buttonEle._backSprite.depth = 30;
              ironBallEle.PressAction = IronBallUsed;
              propIronBallGo.gameObject.SetActive(false);
              
              // Thunder
              lightningNum = 0;
              // Same pattern again; pressing this button calls LightningUsed.
              propLightningGo = propContainerGo.gameObject.AddGo("propLightningGo");
              var lightningEle = propLightningGo.AddComponent<PropBtnEle>();
              lightningEle.Intial(4, propGoLocalPosition[0]);
              lightningEle.buttonEle._backSprite.depth = 30;
              lightningEle.PressAction = LightningUsed;
              propLightningGo.gameObject.SetActive(false);
              
              // Same eliminator
              sameRemoveNum = 0;
              // Same pattern again; pressing this button calls SameRemoveUsed.
              propSameRemoveGo = propContainerGo.gameObject.AddGo("propSameRemoveGo");
              var sameRemoveEle = propSameRemoveGo.AddComponent<PropBtnEle>();
              sameRemoveEle.Intial(7, propGoLocalPosition[0]);
              sameRemoveEle.buttonEle._backSprite.depth = 30;
              sameRemoveEle.PressAction = SameRemoveUsed;
              propSameRemoveGo.gameObject.SetActive(false);
              #endregion
  
              // The top line is added to gameObjContainer rather than frontContainer, so it moves
              // with the bubble area. It starts at topLineGoPosition (0, 32, 0) with depth 102.
              topLine2DSprite = gameObjContainer.AddUISprite("topLineGo", "Background", "Scene_1_4", 102, new Vector2(0, 0), false);
              topLineGo = topLine2DSprite.gameObject;
              topLineGo.transform.localPosition = topLineGoPosition;
  
              // The remaining-shot counter is built under batteryAndBubbleGo and placed 300 units
              // below that object's origin.
              remainShootNumEle =batteryAndBubbleGo.AddGo("remainShootNumEle").AddComponent<RemainShootNumEle>();
              remainShootNumEle.Initialize(100);
              remainShootNumEle.transform.localPosition = new Vector3(0,-300,0); 
              // Water is an instance of the Res prefab named Water, added to frontContainer as
              // WaterGo. It is set to IsEnable false and deactivated right away, so it stays
              // hidden until it is turned on.
              waterGo = frontContainer.AddGo(UnityEngine.Object.Instantiate(Res.GameObjects["Water"]) as GameObject,
                  "WaterGo");
              waterEle = waterGo.GetComponent<WaterEle>();
              waterEle.Intial();
              waterEle.SetDepth(1);
              waterEle.transform.localPosition = new Vector3(0, -308 , 0);
              waterEle.IsEnable = false;
              waterEle.gameObject.SetActive(false);
          }
  
          /// <summary>
          /// Resolves which scene and level to play, then hands off to Show(bool). When dispaly is
          /// false the serials are ignored and only the hide path runs.
          /// </summary>
          public void Show(bool dispaly, int inSceneSerial, int inLevelSerial)
          {
              if (dispaly)
              {
                  // The stored serials are read back from the resolved data rather than copied
                  // from the arguments, so CurSceneSerial and CurLevelSerial match the objects
                  // that were actually returned.
                  CurSceneData = SaveGameData.Instance.SceneDataGet(inSceneSerial);
                  CurSceneSerial = CurSceneData.SceneSerial;
                  CurSceneLevelData = CurSceneData.SceneLevelDataGet(inLevelSerial);
                  CurLevelSerial = CurSceneLevelData.LevelSerial;
              }
  
              Show(dispaly);
          }
          /// <summary>
          /// Showing runs base.Show and then IntialGame, so a round is set up each time the page is
          /// displayed. Hiding deactivates the page, clears the singleton and destroys its object.
          /// If _instance is already null, nothing beyond base.Show happens.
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
                      // _instance is cleared before Destroy, so a later Instance call builds a
                      // fresh page instead of returning the object being destroyed.
                      _instance.gameObject.SetActive(false);
                      _instance = null;
                      Destroy(gameObject);
                  }
              }
          }
      }
  }
