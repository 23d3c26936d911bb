/*
 * Runs the endless-mode bubble shooter page as a lazily created singleton: Instance builds the
 * page under the first UI root and calls Initialize once to lay out the score bar, hidden prop
 * buttons and danger line. Show(true) sets up scene 1 data and calls IntialGame, which reads
 * EndlessGameConfig, turns role and prop choices into flags, places the bought prop buttons,
 * builds the swap arrows, calls HandEndlessBubble and picks the first two bubble kinds. Touch
 * input then flows OnPressed → OnMoved → OnReleased, sharing the cursor, the `fire` flag and the
 * queued sprites; OnShoot is the button path for the swipe shoot type. Show(false) destroys the
 * page and clears the singleton so the next Instance access rebuilds it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Page
{
	public partial class EndlessGamePage : BaseGamePage {
		
		/// <summary>
		/// Cleared in Show(false) right before the page object is destroyed, so Instance never
		/// returns a destroyed page.
		/// </summary>
		private static EndlessGamePage _instance;
		
		//头部
		private UI2DSprite top;
		
		//金币
		private NumberEle moneyEle;
		//当前分数
		private NumberEle scoreEle;

		/// <summary>
		/// Column count of ExsitBubble rows; the sight-line scan in OnPressed indexes
		/// ExsitBubble[row][column] with these two bounds.
		/// </summary>
		private int GRID_X_SIZE = 10;		//x最大个数
		private int GRID_Y_SIZE = 30;		//y最大个数

		//道具设定
		public List<Vector3> propGoLocalPosition;
		//炸弹
		private int bobmoNum;
		/// <summary>
		/// Each prop button's count field goes up once per matching takePros entry in IntialGame,
		/// and the button stays inactive from Initialize on.
		/// </summary>
		private GameObject propBobmoGo;
		//爆开
		private int baidaNum;
		private GameObject propBaidaGo;
		//铁弹
		private int ironBallNum;
		private GameObject propIronBallGo;
		//闪电
		private int lightningNum;
		private GameObject propLightningGo;

		//泡泡
		private GameObject[][] ExsitBubble;
		
		//随机泡泡消除下落
		private float downSpeed = 3.794f;
		
		private List<GameObject> nearBombNeighbors = new List<GameObject>();
		//2014-4-8 洲际弹
		private List<GameObject> lineCheckList = new List<GameObject>();
		
		//继续游戏变量设定
		public GameObject ReadyGo;
		 
		//连续点同一颜色不随机,不能太多
		private BubbleKind lastBubbleKind = BubbleKind.Null;
		//全范围随机数组
		private List<BubbleKind> allKind =new List<BubbleKind>();
		//选择范围随机数组
		private List<BubbleKind> chooseKind =new List<BubbleKind>();
		//初始泡泡行数
		private int handRow=2;
		//随机到的颜色
		private BubbleKind randomKind= BubbleKind.Null;
		
		//左右给球用
		private float offsetDis= 10f;	
		private float Radius =20;						//泡泡半径
		private float offset=-4;						//偏移位置
		
		private GetScore getscore =new GetScore();		//连续消除球的特效
		private bool setGameOverEffect =true;
		
		/// <summary>
		/// Set by the Zebra or Elephants role or by prop code 6; it picks three swap arrows instead
		/// of two and the three-way rotation in OnReleased.
		/// </summary>
		private bool is3BubbleSwap;						//3球交换开启
		
		#region   DeleteBubbleEndless
		
		private List<GameObject> CheckList =new List<GameObject>();
		private List<GameObject> RemoveList = new List<GameObject>();
		private List<GameObject> FallList = new List<GameObject>();
		#endregion
		//3球交换的泡泡种类
		private BubbleKind currentKind;
		private BubbleKind nextKind;
		
		/// <summary>
		/// The current, next and third queued bubbles; a swap in OnReleased destroys these and
		/// builds new ones rather than recoloring them.
		/// </summary>
		private GameObject playerSprite;
		private GameObject nextSprite;
		private GameObject thirdSprite;
		//交换球箭头的标记
		private GameObject changeBubbleLabel_1;
		private GameObject changeBubbleLabel_2;
		private GameObject changeBubbleLabel_3;
		//发射后用来判断逻辑的bool标记
		private bool fire;
		//发射方向
		public float angle;
		
		//放大泡泡效果
		private bool setAngle =false;
		
		/// <summary>
		/// Counts every shot from OnReleased or OnShoot, and goes up before UpDifficult is called.
		/// </summary>
		private int shootNum=0;
		private bool fireIronball=false;
		
		private GameObject checkBubble;
		private List<GameObject> sameKindNeighbors;
		//悬挂的泡泡
		private List<GameObject> fallKindNeighbors;

		private GameObject newBubble;
		//第一行删除时候用来补充行数
		private bool addFirstRow;
		//新一轮泡泡下移的动画过程结束后才开始判断逻辑
		private bool endThisCheck;
		
		/// <summary>
			 ///下移的判断是否需要修整
		/// </summary>
		private bool moveDown;
		private bool moveDownCheck = true;
		//当前超出动画范围的y
		private float nowPositionY = 0;
		//动画时移动的判断
		private bool checkAllIn;
		
		//电击效果
		private bool electricEffectStart=false;
		//电击时间
		private float eleEffectLastTime =0;
		
		//死亡线的高亮
		private bool drawLineOfSight=false;
		
		private GameObject dangrousLineGo;
		//危险线后面有数字
		private bool beDangrous=false;
		
		private bool isCombo=false;		//是否连续消除
		public bool isReadyGoPlay =false;
		private bool hasPlayedEffect= false;	//消除时候的摆动动画只执行了一次
		
		public bool IsToEndPage = false;
		
		#region  动画
		private bool playAddEffect=false;			//点击挑战好后加球有摆动效果
		private bool addBubble=false;				//用来判断游戏开始时多生成两个球 进行摆动
		private bool hasPlayOnce=false;			//游戏初始化时 泡泡连续摆动动画只执行了一次
		#endregion
		
		#region 线路追踪的泡泡闪亮效果
		private bool getRemoveScore=false;
		private int removeCountOnFire=0;
		float set_t=0;
		bool playLineEffect =false;
		
		#endregion
		
		#region 悬挂球消失的加分过程
		private float set_fall_t=0;
		private bool getFallScore=false;
		private int totalFallCount=0;
		#endregion
		
		/// <summary>
		/// Hold the queued kinds between destroying the old sprites and building the swapped ones
		/// in OnReleased.
		/// </summary>
		private BubbleKind BubbleKind_1,BubbleKind_2,BubbleKind_3;
		
		//连续点击箭头的计数器
		private int noHandTime=0;
		//下方自动生成泡泡后的行数补充
		private bool restCheck=false;
		
		//放泡泡的时间间隔 小于2秒时补上一行,获得一个奖励球
		private int pushTime=0;
		
		//投雷猴情况下增加的行数
		private int moreHandRow=0;

		private int rowMarkIndex=0;
		
		private Vector3 localPositionNext;
		//悬挂泡泡的判断逻辑
		private GameObject collisionBubbleSprite;
		
		public EndlessGamePage() {}

		/// <summary>
		/// Lazy creation: the first access adds a new "EndlessGamePage" object under UIRoot.list[0]
		/// and runs Initialize exactly once; later accesses return the same page until Show(false)
		/// nulls it.
		/// </summary>
		public static EndlessGamePage Instance
		{
			get
			{
				if(_instance != null)
				{
					return _instance;
				}
				else
				{
					_instance = Extension.AddGo(UIRoot.list[0].gameObject, "EndlessGamePage", "UI").AddComponent<EndlessGamePage>();
					_instance.Initialize();
					
					return _instance;
				}
			}
		}
		
		public override void Initialize()
		{
			// Runs first because the HUD below is attached to frontContainer and backContainer.
			base.Initialize();
			
			//顶部
			this.top = Extension.AddUISprite(this.frontContainer.gameObject, "top", "PlayScreen", "score_endless", 102, new Vector2(0, 374), true);
			
			//金币
			this.moneyEle = Extension.AddGo(top.gameObject, "money", string.Empty).AddComponent<NumberEle>();
			this.moneyEle.Initialize();
			this.moneyEle.numberLabel.depth = 103;
			this.moneyEle.numberLabel.fontSize=16;
			this.moneyEle.numberLabel.color=new Color(1f,0.9f,0f);
			moneyEle.numberLabel.transform.localPosition =new Vector3(-157,-2,0);
			
			//当前分数
			this.scoreEle = Extension.AddGo(top.gameObject, "score", string.Empty).AddComponent<NumberEle>();
			this.scoreEle.Initialize();
			this.scoreEle.numberLabel.depth = 103;
			this.scoreEle.numberLabel.fontSize=18;
			this.scoreEle.numberLabel.color=new Color(0.96f,0.96f,0.96f);
			scoreEle.numberLabel.transform.localPosition = new Vector3(29f, -13, 0);
			
			// The shoot button fires through OnShoot on release; it starts hidden and IntialGame
			// shows it only for the swipe shoot type.
			this.shootBtnGo=Extension.AddGo(this.frontContainer.gameObject, "shootBtnGo", string.Empty);
			//发射
			var shootBtnEle=shootBtnGo.AddComponent<ShootBtnEle>();
			shootBtnEle.Intial();
			shootBtnEle.ReleaseAction = this.OnShoot;
			
			this.shootBtnGo.transform.localPosition=new Vector3(107,-230,0);
			this.shootBtnGo.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
			shootBtnEle.gameObject.SetActive(false);
			
			//道具设定
			propGoLocalPosition =new List<Vector3>();
			//炸弹
			propGoLocalPosition.Add(new Vector3(189,-292,0));
			//爆开
			//队列
			propGoLocalPosition.Add(new Vector3(189,-240,0));
			// With four slots and four prop buttons (codes 1, 3, 4, 5), each bought prop kind gets
			// its own slot.
			propGoLocalPosition.Add(new Vector3(136,-292,0));
			propGoLocalPosition.Add(new Vector3(84.4f,-292,0));
			
			bobmoNum=0;
			propBobmoGo=Extension.AddGo(this.frontContainer.gameObject, "propBobmoGo", string.Empty);
			var bubbleBobmoEle=propBobmoGo.AddComponent<PropBtnEle>();
			// The number passed to Intial is the same code that the prop has in
			// EndlessGameConfig.takePros.
			bubbleBobmoEle.Intial(1,propGoLocalPosition[0]);
			bubbleBobmoEle.PressAction = this.BobmoUsed;
			propBobmoGo.gameObject.SetActive(false);
			
			baidaNum=0;
			propBaidaGo=Extension.AddGo(this.frontContainer.gameObject, "propBaidaGo", string.Empty);
			var bubbleBaidaEle=propBaidaGo.AddComponent<PropBtnEle>();
			bubbleBaidaEle.Intial(3,propGoLocalPosition[0]);
			bubbleBaidaEle.PressAction = this.BaidaUsed;
			propBaidaGo.gameObject.SetActive(false);
			
			ironBallNum=0;
			propIronBallGo=Extension.AddGo(this.frontContainer.gameObject, "propIronBallGo", string. Empty);
			var bubbleIronBallEle=propIronBallGo.AddComponent<PropBtnEle>();
			bubbleIronBallEle.Intial(5,propGoLocalPosition[0]);
			bubbleIronBallEle.PressAction = this.IronBallUsed;
			propIronBallGo.gameObject.SetActive(false);
			
			lightningNum=0;
			propLightningGo=Extension.AddGo(this.frontContainer.gameObject, "propLightningGo", string.Empty);
			var bubbleLightningEle=propLightningGo.AddComponent<PropBtnEle>();
			bubbleLightningEle.Intial(4,propGoLocalPosition[0]);
			bubbleLightningEle.PressAction = this.LightningUsed;
			propLightningGo.gameObject.SetActive(false);
			
			//死亡线的高亮
			this.dangrousLineGo = Extension.AddGo(this.backContainer.gameObject, "dangrousLine", string.Empty);
			var dangrousEle =dangrousLineGo.AddComponent<JiGuangEle>();
			dangrousEle.Initialize();
			dangrousEle.transform.localPosition =new Vector3(0,-255+59,0);
			
			var rd=Extension.AddUISprite(this.frontContainer.gameObject, "ReadyGo", "TRoot", "go", 1,new Vector2(0,100f),true);
			this.ReadyGo=rd.gameObject;
		}
		
		/// <summary>
		/// Showing sets up a fresh scene with serial 1 and level 1; hiding destroys the whole page
		/// instead of keeping it for reuse.
		/// </summary>
		public override void Show(bool dispaly)
		{
			base.Show(dispaly);
			
			if(dispaly)
			{
				CurSceneData = new SceneData();
				CurSceneData.SceneName = PlayingData.SceneName;
				CurSceneData.SceneSerial = 1;
				CurSceneSerial = CurSceneData.SceneSerial;
				
				CurSceneLevelData = CurSceneData.SceneLevelDataGet(1);
				// CurLevelSerial keeps its previous value when scene 1 has no level 1 data.
				if(CurSceneLevelData != null)
				{
					CurLevelSerial = CurSceneLevelData.LevelSerial;
				}
				
				//初始化
				this.IntialGame();
			}
			else
			{
				// Deactivating before Destroy hides the page in this frame, because Unity only
				// destroys the object at the end of the frame.
				if(_instance != null)
				{
					_instance.gameObject.SetActive(false);
					_instance = null;
					Destroy(this.gameObject);
					
				}
			}
		}

		public override void IntialGame () {

			// Base setup runs before the endless config is read and the page state is set.
			base.IntialGame();
			
			EndlessGameConfig.Intial();
			EndlessGameConfig.GameIntial();
			
			//1方向 2 滑动
			if(CommonSetting.Instance.ShootType==1)
			{
				shootBtnGo.gameObject.SetActive(false);
			}
			else
			{
				shootBtnGo.gameObject.SetActive(true);
			}
			
			// Role flags are only ever set to true here; they start false because the page is
			// rebuilt after every Show(false).
			switch (roleType) {
			case RoleType.Roundy:{
				}
				break;
			case RoleType.Hippo:
				drawLineOfSight = true;
			break;
			case RoleType.Zebra:
				is3BubbleSwap = true;
			break;
			case RoleType.Elephants:{
				
				this.drawLineOfSight = true;

				this.is3BubbleSwap = true;
				
				}break;
			case RoleType.Lion:{
				
				}break;	
			}

			
			bobmoNum=0;
			baidaNum=0;
			ironBallNum=0;
			lightningNum=0;
			// Each entry in takePros is one prop. Example: takePros [3,1,1] puts the burst button
			// at (189,-292) with count 1 and the bomb button at (189,-240) with count 2. Codes 2
			// and 6 only switch on the sight line and three-bubble swap.
			for(int i=0;i<EndlessGameConfig.takePros.Count;i++)
			{
				int pronum=EndlessGameConfig.takePros[i];
				switch (pronum) {
				case 1:

					if(bobmoNum==0)
					{
						propBobmoGo.transform.localPosition =propGoLocalPosition[0];
						propGoLocalPosition.RemoveAt(0);
					}
					bobmoNum++;
					propBobmoGo.GetComponent<PropBtnEle>().SetCount(bobmoNum);
					break;
				case 2:
					drawLineOfSight = true;
					
					break;
				case 3:
					if(baidaNum==0)
					{
						propBaidaGo.transform.localPosition =propGoLocalPosition[0];
						propGoLocalPosition.RemoveAt(0);
					}
					baidaNum++;
					propBaidaGo.GetComponent<PropBtnEle>().SetCount(baidaNum);
				break;
				case 4:
					if(lightningNum==0)
					{
						propLightningGo.transform.localPosition =propGoLocalPosition[0];
						propGoLocalPosition.RemoveAt(0);
					}
					lightningNum++;
					propLightningGo.GetComponent<PropBtnEle>().SetCount(lightningNum);
					break;
				case 5:
					if(ironBallNum==0)
					{
						propIronBallGo.transform.localPosition =propGoLocalPosition[0];
						propGoLocalPosition.RemoveAt(0);
					}
					ironBallNum++;
					propIronBallGo.GetComponent<PropBtnEle>().SetCount(ironBallNum);
					break;
				case 6:
					
					is3BubbleSwap = true;
					break;
				}
			}

			// The aiming line shows if the role or prop code 2 turned on drawLineOfSight.
			if(drawLineOfSight)
				{
					batteryPlayLineVGo.SetActive(true);
				}
				else
				{
					batteryPlayLineVGo.SetActive(false);
				}
			
			// With three-bubble swap, three arrows are built; otherwise changeBubbleLabel_3 stays
			// null, which the press and release code checks before use.
			if(is3BubbleSwap)
			{
				changeBubbleLabel_1=Extension.AddGo(this.gameContainer.gameObject, "change3_1", string.Empty);
				var effect=changeBubbleLabel_1.AddComponent<ChangeEle>();
				effect.Intial("change3_1");
				effect.transform.localPosition = new Vector3(-63f,-275,0);
				effect.transform.localScale =new Vector3(0.7f,0.7f,1);
				changeBubbleLabel_1.gameObject.SetActive(false);
				
				changeBubbleLabel_2=Extension.AddGo(this.gameContainer.gameObject, "change3_2", string.Empty);
				var effect_2=changeBubbleLabel_2.AddComponent<ChangeEle>();
				effect_2.Intial("change3_2");
				effect_2.transform.localPosition = new Vector3(-63f,-275,0);
				effect_2.transform.localScale =new Vector3(0.7f,0.7f,1);
				changeBubbleLabel_2.gameObject.SetActive(false);
				
				changeBubbleLabel_3=Extension.AddGo(this.gameContainer.gameObject, "change3_3", string.Empty);
				var effect_3=changeBubbleLabel_3.AddComponent<ChangeEle>();
				effect_3.Intial("change3_3");
				effect_3.transform.localPosition = new Vector3(-63f,-275,0);
				effect_3.transform.localScale =new Vector3(0.7f,0.7f,1);
				changeBubbleLabel_3.gameObject.SetActive(false);
			}
			else
			{
				changeBubbleLabel_1=Extension.AddGo(this.gameContainer.gameObject, "change2_1", string.Empty);
				var effect=changeBubbleLabel_1.AddComponent<ChangeEle>();
				effect.Intial("change_1");
				effect.transform.localPosition = new Vector3(-63f,-275,0);
				effect.transform.localScale =new Vector3(0.5f,0.5f,1);
				changeBubbleLabel_1.gameObject.SetActive(false);

				changeBubbleLabel_2=Extension.AddGo(this.gameContainer.gameObject, "change2_2", string.Empty);
				var effect_2=changeBubbleLabel_2.AddComponent<ChangeEle>();
				effect_2.Intial("change_2");
				effect_2.transform.localPosition = new Vector3(-63f,-275,0);
				effect_2.transform.localScale =new Vector3(0.5f,0.5f,1);
				changeBubbleLabel_2.gameObject.SetActive(false);
			}
			HandEndlessBubble();
			
			gameObjContainer.transform.localPosition=new Vector3(0,788,0);
			
			EndlessGameConfig.gameState = GameState.Start;
			// Score and bonus are reset before the score label is drawn, so a new run always
			// starts from 0.
			PlayerData.Instance.Score =0;
			PlayerData.Instance.BonusScore =0;
			PlayerData.Instance.IsNewRecord = false;
			
			moneyEle.SetNumber(PlayerData.Instance.Coins);
			scoreEle.SetNumber(PlayerData.Instance.Score);
			
			//3个彩球开始第一个必须为特殊球

			if(batteryType==BatteryType.bt3)
			{
				currentKind=BubbleKind.Special;

				
			}
			else
			{
				currentKind=GetBubbleKind();

			}
			nextKind=GetBubbleKind();
			// PI/2 means straight up, so the barrel points up until the first drag.
			angle = Mathf.PI/2;

		}

		/// <summary>
		/// A press either shows the swap arrows or collects bubbles for the sight line; it does
		/// nothing while a shot is in flight (fire) or while hasPlayedEffect is set.
		/// </summary>
		protected override void OnPressed()
		{
			//~~~~~~~~~~箭头~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~
			if(!fire)
			{
				if(hasPlayedEffect==true)
				{
					return;
				}
				// Swap zone: cursor y from -320 to -180 and x left of -60. Arrow 1 takes the next
				// bubble's color and arrow 2 the current one's, showing where each goes after the
				// swap.
				if((cursorGo.transform.localPosition.y<=-180)&&(cursorGo.transform.localPosition.y >=-320))
				{
					if(cursorGo.transform.localPosition.x<-60)
					{
						if(nextSprite!=null)
						{
							changeBubbleLabel_1.GetComponent<ChangeEle>().SetColor(nextSprite.GetComponent<BubbleEle>().kind);
						}
						
						if(playerSprite!=null)
						{
							changeBubbleLabel_2.GetComponent<ChangeEle>().SetColor(playerSprite.GetComponent<BubbleEle>().kind);
						}
						
						changeBubbleLabel_1.gameObject.SetActive(true);
						changeBubbleLabel_2.gameObject.SetActive(true);
						
						if(is3BubbleSwap)
						{
							if(changeBubbleLabel_3!=null)
							{
								if(thirdSprite!=null)
								{
									changeBubbleLabel_3.GetComponent<ChangeEle>().SetColor(thirdSprite.GetComponent<BubbleEle>().kind);
								}
								changeBubbleLabel_3.gameObject.SetActive(true);
							}
						}
					}
				}
				
				//2013-5-24
				if(drawLineOfSight)
				{
					// The list is rebuilt on every press from rows 29 down to 0, keeping only
					// bubbles whose y plus the container offset is below 400; OnMoved passes it to
					// the sight line so the line can stop at them.
					lineCheckList.Clear();
					for(int i=GRID_Y_SIZE-1;i>=0;i--)
					{
						for(int j=0;j<GRID_X_SIZE;j++)
						{
							if(ExsitBubble[i][j]!=null)
							{
								if((ExsitBubble[i][j].transform.localPosition.y+gameObjContainer.transform.localPosition.y)<(400))
								{
									lineCheckList.Add(ExsitBubble[i][j]);
								}
							}
						}
					}
				}
				
			}
			//~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~		
			
		}
		
		/// <summary>
		/// Turns the drag position into the aim angle; drags below y -190 are ignored for both
		/// shoot types, so the swap zone never turns the barrel.
		/// </summary>
		protected override void OnMoved()
		{	
			if(cursorGo==null)
			{
				return;
			}
			
			if(playerSprite==null)
			{
				return;
			}
			
			//1方向 2 滑动
			if(CommonSetting.Instance.ShootType==1)
			{
				if(cursorGo.transform.localPosition.y<(-190))
				{
					return;
				}
			}
			else
			{
				if(cursorGo.transform.localPosition.y < (-190))
				{
					return;
				}
			}

			// Distance from the current bubble to the cursor; the d<=0 branch avoids dividing by
			// zero when the cursor sits exactly on the bubble.
			float d = Mathf.Sqrt((cursorGo.transform.localPosition.y-playerSprite.transform.localPosition.y)*(cursorGo.transform.localPosition.y-playerSprite.transform.localPosition.y)+(cursorGo.transform.localPosition.x-playerSprite.transform.localPosition.x)*(cursorGo.transform.localPosition.x-playerSprite.transform.localPosition.x));
			if(d<=0)
			{
				angle = 0;
			}
			else
			{
				// Acos gives 0 to PI from the x offset alone. Example: cursor straight above gives
				// dx=0, angle PI/2 and a barrel rotation of 0°; cursor level to the right gives
				// angle 0 and -90°.
				angle=Mathf.Acos((cursorGo.transform.localPosition.x-playerSprite.transform.localPosition.x)/d);
			}
			batteryVGo.transform.localEulerAngles =new Vector3(0,0,Convert.ToSingle((angle-Mathf.PI/2)*180/Mathf.PI));
			
			if(drawLineOfSight)
			{
				batteryPlayLineVEle.Set(angle,lineCheckList,gameObjContainer.transform.localPosition.y);
			}
		}

		

		/// <summary>
		/// Release first hides any swap arrows, then either swaps the queue (release in the swap
		/// zone) or, for ShootType 1, fires along the release point.
		/// </summary>
		protected override void OnReleased()
		{
			#region 上面箭头隐藏逻辑
			//1.16放手时隐藏
			if(changeBubbleLabel_1.gameObject.activeSelf)
			{
				changeBubbleLabel_1.gameObject.SetActive(false);
				changeBubbleLabel_2.gameObject.SetActive(false);
				if(is3BubbleSwap)
				{
					if(changeBubbleLabel_2!=null)
					{
						changeBubbleLabel_3.gameObject.SetActive(false);
					}
				}
			}
			#endregion

			#region 上方换球判断
			if(!fire)
			{
				if(hasPlayedEffect==true)
				{
					return;
				}
				// The same swap zone as OnPressed. A release here returns without firing even if
				// the swap could not happen because a sprite is missing.
				if((cursorGo.transform.localPosition.y<=(-180))&&(cursorGo.transform.localPosition.y >=-320))
				{
					if(cursorGo.transform.localPosition.x < (-60))
					{
						if((playerSprite!=null)&&(nextSprite!=null))
						{ 
							BubbleKind_1=playerSprite.GetComponent<BubbleEle>().kind;
							BubbleKind_2=nextSprite.GetComponent<BubbleEle>().kind;
							playerSprite.gameObject.SetActive(false);
							Destroy(playerSprite);
							nextSprite.gameObject.SetActive(false);
							Destroy(nextSprite);
							if(is3BubbleSwap)
							{
								BubbleKind_3=thirdSprite.GetComponent<BubbleEle>().kind;
								thirdSprite.gameObject.SetActive(false);
								Destroy(thirdSprite);
							}
							
							//交换泡泡位置，循环类型
							if(!is3BubbleSwap)
							{
								playerSprite=(GameObject)Instantiate(Res.GameObjects["Bubble"]);
								var behavior=playerSprite.GetComponent<BubbleEle>();
								behavior.Initialize(-1,-1,BubbleKind_2);
								Extension.AddGo(gameContainer.gameObject, playerSprite, "Bubble_Cur", string.Empty);
								playerSprite.transform.localPosition = BubbleEle.curBublePosition;
								
								nextSprite=(GameObject)Instantiate(Res.GameObjects["Bubble"]);
								var behavior2=nextSprite.GetComponent<BubbleEle>();
								behavior2.Initialize(-1,-1,BubbleKind_1);
								Extension.AddGo(gameContainer.gameObject, nextSprite, "Bubble_Sec", string.Empty);
								nextSprite.transform.localPosition =BubbleEle.secBublePosition;
							}//交换泡泡，漩涡类型
							else
							{
								playerSprite=(GameObject)Instantiate(Res.GameObjects["Bubble"]);
								var behavior=playerSprite.GetComponent<BubbleEle>();
								behavior.Initialize(-1,-1,BubbleKind_2);
								Extension.AddGo(gameContainer.gameObject, playerSprite, "Bubble_Cur", string.Empty);
								playerSprite.transform.localPosition = BubbleEle.curBublePosition;
								
								nextSprite=(GameObject)Instantiate(Res.GameObjects["Bubble"]);
								var behavior2=nextSprite.GetComponent<BubbleEle>();
								behavior2.Initialize(-1,-1,BubbleKind_3);
								Extension.AddGo(gameContainer.gameObject, nextSprite, "Bubble_Sec", string.Empty);
								nextSprite.transform.localPosition = BubbleEle.secBublePosition;
								
								thirdSprite=(GameObject)Instantiate(Res.GameObjects["Bubble"]);
								var behavior3=thirdSprite.GetComponent<BubbleEle>();
								behavior3.Initialize(-1,-1,BubbleKind_1);
								Extension.AddGo(gameContainer.gameObject, thirdSprite, "Bubble_Thi", string.Empty);
								thirdSprite.transform.localPosition = BubbleEle.thirdBublePosition;
							}
							// The barrel and sight line are recolored to the new current bubble so
							// the aim shows what will be fired.
							batteryVGo.GetComponent<BatteryPlayVEle>().SetColor(playerSprite.GetComponent<BubbleEle>().kind);

							if(drawLineOfSight)
							{
								batteryPlayLineVEle.SetColor(playerSprite.GetComponent<BubbleEle>().kind);
							}
							
							//音效
							if(CommonSetting.Instance.IsSound)
							{
								AudioSource.PlayClipAtPoint(Res.AudioClips["change_bubble"],gameContainer.transform.position);
							}
						}
						
						return; 
					}	
				}
				//1方向 2 滑动
				if(CommonSetting.Instance.ShootType==1)
				{
					// Firing needs a release between y -180 and 345. The angle is worked out again
					// from the release point so the shot follows the final finger position.
					if(cursorGo.transform.localPosition.y>=(-180))
					{
						if(cursorGo.transform.localPosition.y <=345)
						{
							if(playerSprite!=null)
							{
								float d = Mathf.Sqrt((cursorGo.transform.localPosition.y-playerSprite.transform.localPosition.y)*(cursorGo.transform.localPosition.y-playerSprite.transform.localPosition.y)+(cursorGo.transform.localPosition.x-playerSprite.transform.localPosition.x)*(cursorGo.transform.localPosition.x-playerSprite.transform.localPosition.x));
								if(d<=0)
								{
									angle = 0;
								}
								else
								{
									angle=Mathf.Acos((cursorGo.transform.localPosition.x-playerSprite.transform.localPosition.x)/d);
								}
								batteryVGo.transform.localEulerAngles =new Vector3(0,0,Convert.ToSingle((angle-Mathf.PI/2)*180/Mathf.PI));
								
								// Setting fire blocks any more presses, swaps and shots until it
								// is cleared again.
								fire = true;
								
								//音效
								if(CommonSetting.Instance.IsSound)
								{
									AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"],gameContainer.transform.position);
								}
								
								//发射一次扣100分
								PlayerData.Instance.Score -= 100;
								if(PlayerData.Instance.Score <=0)
								{
									PlayerData.Instance.Score=0;
								}
								shootNum++;
								
								//40发加速一次
								UpDifficult();
							}
						}
					}
				}

			}
			#endregion
		}
		
		
		/// <summary>
		/// Button path for the swipe shoot type: it fires along the angle last set in OnMoved (PI/2
		/// if there was no drag yet) and applies the same 100-point cost, shot count and
		/// UpDifficult call as a release shot.
		/// </summary>
		protected void OnShoot()
		{
			if(!fire)
			{
				if(hasPlayedEffect==true)
				{
					return;
				}
				if(playerSprite!=null)
				{
					fire = true;
					
					//音效
					if(CommonSetting.Instance.IsSound)
					{
						AudioSource.PlayClipAtPoint(Res.AudioClips["bubble_shoot"],gameContainer.transform.position);
					}
					
					//发射一次扣100分
					PlayerData.Instance.Score -= 100;
					if(PlayerData.Instance.Score <=0)
					{
						PlayerData.Instance.Score=0;
					}
					shootNum++;
					
					//40发加速一次
					UpDifficult();
				}
			}

		}

	}
}
