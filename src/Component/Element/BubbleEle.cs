/*
 * Drives one bubble in the play grid. Initialize sets its kind and grid slot, adds any toxic,
 * roundy or auto-shoot overlay children, calls SetBubble to choose the sprite for the kind, then
 * places it. Each frame, Update runs FrameAction to cycle an animation sprite list and then
 * MoveAction, which moves the bubble according to its state: held on its grid slot, flying after a
 * shot, breathing after a nearby hit, falling and fading, shrinking away, or following a curve.
 * Switch states through ChangeState, because it seeds per-state data such as the breathing step
 * count and the curve points.
 */
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Util;
using System.Collections.Generic;

namespace Assets.Scripts.Component.Element
{
	public class BubbleEle : MonoBehaviour
	{
		public const int bubbleFallTime = 400;
		public const int bubbleFallHeight = 10;
		/// <summary>
		/// Seconds a flying bubble keeps its launch speed before slowing starts; also the shortest
		/// random gap between sponge water bubbles.
		/// </summary>
		private const float spriteFrameDelayDefault = 0.1f;
		/// <summary>
		/// SetIronBallFire copies these three values into moveSpeed, speedUp and minSpeed.
		/// </summary>
		public float IronBallMoveSpeed = 800;
		public float IronBallSpeedUp = 100;
		public float IronBallMinSpeed = 500;
		/// <summary>
		/// Flight speed in local units per second. After the first 0.1 s, speedUp is subtracted per
		/// second until minSpeed is reached, so 1200 falls to 1000 in 0.5 s.
		/// </summary>
		public float moveSpeed = 1200f;
		public float speedUp = 400f;
		public float minSpeed = 1000f;
		public float delayBreathTime = 0.1F;
		public float firstSpeed = 0.3F;
		/// <summary>
		/// float.MinValue marks the value as not yet set; the G getter fills it on first read. G is
		/// the gravity factor used by the Fall state.
		/// </summary>
		static float g = float.MinValue;
		public static float G {
			get {
				if (g.Equals (float.MinValue)) {
					g = 124.99999f;
				}
				return g;
			}
		}

		/// <summary>
		/// Current frame and countdown for FrameAction; both start at 0, so the first animated
		/// update switches straight to frame 1.
		/// </summary>
		int index = 0;
		float spriteFrameDelay = 0;
		public int orderIndex = -1;
		protected List<Sprite> spriteList;
		public UI2DSprite BubbleSprite;
		public BubbleKind kind;
		public BubbleState state;
		public float Radius = 0;

		/// <summary>
		/// Seconds a falling bubble waits, once it is at or below container height 400, before its
		/// alpha starts to drop.
		/// </summary>
		public float fallTimeAlphaDelay = 0.05f;

		public bool IsHaveRoundy = false;
		protected BubbleRoundyEle bubbleRoundyEle;

		bool obstacleEnabled = false;

		/// <summary>
		/// 障碍是否可用
		/// </summary>
		/// <value><c>true</c> if obstacle enabled; otherwise, <c>false</c>.</value>
		public bool ObstacleEnabled {
			get {
				return obstacleEnabled;
			}
			// Setting false swaps in the disabled sprite for AutoShoot (on the auto-shoot child,
			// which must already exist) and ToxicPlus, and hides the toxic back layer. Setting
			// true changes no visuals.
			set {
				obstacleEnabled = value;
				if (!obstacleEnabled) {
					if (kind == BubbleKind.AutoShoot) {
						bubbleAutoShootEle.uiSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_autoshoot_disabled");
					} else if (kind == BubbleKind.ToxicPlus) {
						BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_toxic+_disabled");
					}
					if (IsToxic) {
						ToxicBacktGo.SetActive (false);
					}
				}
			}
		}

		public bool IsToxic = false;

		protected GameObject ToxicFrontGo;
		protected UI2DSprite toxicFrontUI2DSprite;
		protected GameObject ToxicBacktGo;

		public bool IsAutoShoot = false;
		public BubbleAutoShootEle bubbleAutoShootEle;

		public bool IsAutoShootMoving = false;

		/// <summary>
		/// 海绵专用状态
		/// </summary>
		public bool IsSpongeFall = false;
		public bool IsSpongeUnderWater = false;
		/// <summary>
		/// Countdown in seconds until an underwater sponge spawns its next small water bubble.
		/// </summary>
		public float SpongeCreateSmallBubbleDelay = 0;

		/// <summary>
		/// Called once, when a falling sponge first reaches the water line.
		/// </summary>
		public System.Action SpongeFallWaterAction = null;


		public GameObject IronBallGo;

		/// <summary>
		/// 一旦获得了奖励就置为true
		/// </summary>
		public bool HasGetBonus = false;

		/// <summary>
		/// Row in grid
		/// </summary>
		public int gridX;
		/// <summary>
		/// Column in grid
		/// </summary>
		public int gridY;

		/// <summary>
		/// The Normal state and SetIntialPosition snap the bubble to its slot only while newGridX
		/// is not negative.
		/// </summary>
		public int newGridX;
		public int newGridY;

		bool isFire = false;
		public bool IsFire {
			get {
				return isFire;
			}
			set {
				isFire = value;
			}
		}
		public bool destroyChecked = false;
		public bool fallChecked = false;
		/// <summary>
		/// Seconds spent flying. It controls when slowing starts and when the iron ball effect
		/// appears.
		/// </summary>
		float moveTime = 0;
		public float MoveAngle = 0;
		public float xMoveSpeed = 0;
		public float yMoveSpeed = 0;
		/// <summary>
		/// Breathing data: a delay before steps begin, the push direction, the per-step offset and
		/// the number of steps left.
		/// </summary>
		float brethDelaytime = 0;
		public float BrethAngle = 0;
		double xBrethSpeed = 0;
		double yBrethSpeed = 0;
		int brethTime = 0;
		public bool effect = false;
		public float fallTime = 0;
		public bool IsLeftFire = false;
		public bool effectPlayOver = false;
		/// <summary>
		/// Control points for the Effect curve, added by ChangeState.
		/// </summary>
		List<Vector2> Vector2s = new List<Vector2> ();
		float riseTime = 0;
		float AddSpeed = 0.5f;
		/// <summary>
		/// Curve parameter from 0 to 1. riseTime is the total time in the Effect state, and
		/// AddSpeed scales how fast t grows.
		/// </summary>
		float t = 0;

		public System.Action AutoShootMoveCompleteAction;


		/// <summary>
		/// Frame Action
		/// </summary>
		public void FrameAction ()
		{
			// Only animated kinds (Bomb) fill spriteList. Every 0.1 s the next sprite is shown,
			// wrapping to the first, so two sprites alternate.
			if (spriteList != null && spriteList.Count > 0) {
				if (spriteFrameDelay > 0) {
					spriteFrameDelay -= Time.deltaTime;
				}
				else {
					index++;
					if (index > (spriteList.Count - 1)) {
						index = 0;
					}
					BubbleSprite.sprite2D = spriteList [index];
					spriteFrameDelay = 0.1f;
				}
			}
		}

		/// <summary>
		/// Replaces the flight speed, the slowing rate and the speed floor before a shot.
		/// </summary>
		public void ResetSpeed (float mvs, float su, float mins)
		{
			moveSpeed = mvs;
			speedUp = su;
			minSpeed = mins;
		}

		/// <summary>
		/// angle is in radians. The effect is rotated by -(π/2 - angle) degrees, so a shot straight
		/// up (π/2) gets 0° and π/4 gets -45°. The effect stays hidden until the bubble has flown
		/// 0.06 s.
		/// </summary>
		public void  SetIronBallFire (double angle)
		{
			moveSpeed = IronBallMoveSpeed;
			speedUp = IronBallSpeedUp;
			minSpeed = IronBallMinSpeed;
			IronBallGo = gameObject.AddGo ("IronBall");
			IronBallGo.transform.localEulerAngles = new Vector3(0, 0, -System.Convert.ToSingle((System.Math.PI / 2 - angle) * 180 / System.Math.PI));
			IronBallGo.SetActive (false);
			List<Sprite> ss = new List<Sprite> ();
			for (int i = 0; i < 2; i++) {
				ss.Add (Res.SpriteGet ("PlayScreen", "ironball_effect_" + i));
			}

			FrameEle fe = IronBallGo.AddComponent<FrameEle> ();
			fe.Initialize (18, ss, true);
			fe.uiSprite.transform.localPosition = new Vector3 (0, -30, 0);
		}

		/// <summary>
		/// Breth sets 20 steps. Effect adds three curve points and resets t. Move places the bubble
		/// at (0,-270), the same spot as curBublePosition.
		/// </summary>
		public void ChangeState (BubbleState State)
		{
			state = State;
			switch (state) {
			case BubbleState.Breth:
				brethTime = 20;
				break;
			case BubbleState.Effect:
				Vector2s.Add (new Vector2 (-115, -270));
				Vector2s.Add (new Vector2 (-40, -220));
				Vector2s.Add (new Vector2 (0, -270));

				t = 0;
				break;
			case BubbleState.Move:
				transform.localPosition = new Vector2 (0, -270);
				break;
			}

		}

		/// <summary>
		/// Bernstein weight C(m,n)·tⁿ·(1-t)^(m-n). For n=1, m=2, t=0.5: 2·0.5·0.5 = 0.5.
		/// </summary>
		public static float AAA (int n, int m, float t)
		{
			return (float)(BBB (n, m) * System.Math.Pow (t, n) * System.Math.Pow (1 - t, m - n));
		}

		/// <summary>
		/// Binomial coefficient. t collects m(m-1)…(m-n+1) and t1 collects n!, so BBB(1,2) = 2/1 =
		/// 2 and n=0 gives 1.
		/// </summary>
		static int BBB (int n, int m)
		{

			int t = 1;
			int t1 = 1;
			for (int i = 0; i < n; i++) {
				t *= m - i;
				t1 *= i + 1;
			}
			return t / t1;
		}

		public static Vector3 curBublePosition = new Vector3 (0, -270, 0);
		public static Vector3 secBublePosition = new Vector3 (-94, -270, 0);
		public static Vector3 thirdBublePosition = new Vector3 (-198, -296, 0);

		// Use this for initialization
		protected void Start ()
		{
		}

		/// <summary>
		/// Scratch values shared by MoveAction and GetNextMoveLocalPosition. Both write
		/// curDeltaTime.
		/// </summary>
		float curDeltaTime;
		float X_Shift;
		float Y_Shift;
		float moveTimeTemp;
		double moveSpeedTemp;
		double xMoveSpeedTemp;
		double yMoveSpeedTemp;
		float X_ShiftTemp;
		float Y_ShiftTemp;

		private void MoveAction ()
		{
			// Special bubbles spin 240 degrees per second in the negative z direction.
			if (kind != BubbleKind.Null && kind == BubbleKind.Special) {
				transform.localEulerAngles -= new Vector3 (0, 0, 240 * Time.deltaTime);
				if (transform.localEulerAngles.z > 360) {
					transform.localEulerAngles += new Vector3 (0, 0, 360);
				}
			}


			switch (state) {
			case BubbleState.Normal:
				// autoshoot状态中需要更改位置和深度
				if (!IsAutoShootMoving) {
					if (newGridX >= 0) {
						// Even rows start at x -197 and odd rows at -176, shifted 21 units.
						// Columns are 44 apart and rows go down 40 each. Example: gridX 1, gridY 2
						// gives (-176+88, -40) = (-88, -40).
						transform.localPosition = gridX % 2 == 0 ? new Vector2 (-197 + gridY * 44, -gridX * 40) : new Vector2 (-176 + gridY * 44, -gridX * 40);
					}
				}
				break;
			case BubbleState.Fall:
				// 海绵专用状态
				if (IsSpongeFall) {
					if (!IsSpongeUnderWater) {
						// 海绵状态时，下落过程中，会把浮动水经过的泡泡作为水
						nextMoveLocalPosition = GetNextMoveLocalPosition ();
						if (nextMoveLocalPosition.y <= SaveGameConfig.SR_WaterCurHeight) {
							transform.localPosition = new Vector3 (transform.localPosition.x, SaveGameConfig.SR_WaterCurHeight, 0);
							IsSpongeUnderWater = true;
							if (SpongeFallWaterAction != null) {
								SpongeFallWaterAction ();
							}
							if (CommonSetting.Instance.IsSound && ClassicSaveGamePage.Instance != null && ClassicSaveGamePage.Instance.waterEle != null && ClassicSaveGamePage.Instance.waterEle.IsEnable) {
								AudioSource.PlayClipAtPoint (Res.AudioClips ["sponge_bubble"], ClassicSaveGamePage.Instance.frontContainer.transform.position);
							}
						}
					} else if (IsSpongeUnderWater) {
						// Under water, a small water bubble appears every random 0.1–0.3 s while
						// the sponge sinks at 80 units per second. The sponge is destroyed below y
						// -420. The return skips the normal fall code.
						if (SpongeCreateSmallBubbleDelay > 0) {
							SpongeCreateSmallBubbleDelay -= Time.deltaTime;
						} else {
							SpongeCreateSmallBubbleDelay = Random.Range (spriteFrameDelayDefault, 0.3F);
							if (ClassicSaveGamePage.Instance != null && ClassicSaveGamePage.Instance.waterEle != null && ClassicSaveGamePage.Instance.waterEle.IsEnable) {
								ClassicSaveGamePage.Instance.waterEle.SmallWaterBubbleEffect_Sponge (transform.position);
							}
						}
						transform.localPosition += new Vector3 (0, -80 * Time.deltaTime, 0);

						if (transform.localPosition.y < -420) {
							gameObject.SetActive (false);
							Destroy (gameObject);
						}

						return;
					}

				}
				// END

				fallTime += Time.deltaTime;
				// For the first 0.2 s the bubble hops upward by 0.5·G·fallTime² each frame. At
				// fallTime 0.1 that is 0.5·125·0.01 ≈ 0.63 units per frame.
				if (fallTime <= 0.2f) {
					transform.localPosition += new Vector3 (0, 0.5f * G * fallTime * fallTime, 0);
				}
				else {
					// Once the fade has reached zero alpha, the bubble is deactivated.
					if (BubbleSprite.alpha <= 0) {
						gameObject.SetActive (false);
					}
					else {
						// The predicted drop, taken relative to the container, is checked against
						// -190 for x below 80 and -280 for x above 80. x exactly 80 skips both
						// checks. Sponges stay active. The break skips this frame's drop.
						if (transform.localPosition.x < 80) {
							if (transform.localPosition.y + 0.5f * G * (fallTime - 0.2f) * (fallTime - 0.2f) + BaseGamePage.Current.gameObjContainer.transform.localPosition.y <= -190) {
								if (!IsSpongeFall) {
									gameObject.SetActive (false);
								}
								break;
							}
						}
						else if (transform.localPosition.x > 80) {
							if (transform.localPosition.y + 0.5f * G * (fallTime - 0.2f) * (fallTime - 0.2f) + BaseGamePage.Current.gameObjContainer.transform.localPosition.y <= -280) {
								if (!IsSpongeFall) {
									gameObject.SetActive (false);
								}
								break;
							}
						}

						// Below container height 400, non-sponge bubbles wait fallTimeAlphaDelay
						// and then lose 1 alpha per second.
						if (transform.localPosition.y + BaseGamePage.Current.gameObjContainer.transform.localPosition.y <= 400) {
							if (!IsSpongeFall) {
								if (fallTimeAlphaDelay > 0) {
									fallTimeAlphaDelay -= Time.deltaTime;
								}
								else {
									BubbleSprite.alpha -= Time.deltaTime;
								}
							}
						}

						// Each frame's drop is 0.5·G·(fallTime-0.2)². At fallTime 0.4:
						// 0.5·125·0.04 = 2.5 units.
						transform.localPosition += new Vector3 (0, -0.5f * G * (fallTime - 0.2f) * (fallTime - 0.2f));
					}
				}
				break;
			case BubbleState.Move:
				// Left-side shots do not move in this state.
				if (IsLeftFire) {
					break;
				}
				// With MoveAngle 0, speed does not decay and the xMoveSpeed and yMoveSpeed set
				// elsewhere are used unchanged.
				if (MoveAngle != 0) {
					moveTime += Time.deltaTime;
					if (moveTime > spriteFrameDelayDefault) {
						if (moveSpeed <= minSpeed) {
							moveSpeed = minSpeed;
						}
						else {
							moveSpeed -= speedUp * Time.deltaTime;
						}
					}
					xMoveSpeed = moveSpeed * Mathf.Cos (MoveAngle);
					yMoveSpeed = moveSpeed * Mathf.Sin (MoveAngle);
				}

				// The step is capped at 0.02 s, so a long frame moves at most 24 units at 1200
				// units/s.
				curDeltaTime = 0.02f;
				if (curDeltaTime > Time.deltaTime) {
					curDeltaTime = Time.deltaTime;
				}

				X_Shift = System.Convert.ToSingle (xMoveSpeed * curDeltaTime);
				Y_Shift = System.Convert.ToSingle (yMoveSpeed * curDeltaTime);
				transform.localPosition += new Vector3 (X_Shift, Y_Shift);

				if ((IronBallGo != null) && (!IronBallGo.activeSelf) && (moveTime > 0.06F)) {
					IronBallGo.SetActive (true);
				}
				break;
			case BubbleState.Disappar:
				// Scale drops by 3 per second, from 1 to 0.05 in about 0.32 s. It is then zeroed
				// and the bubble deactivated.
				if (transform.localScale.x > 0.05f) {
					transform.localScale -= new Vector3 (3, 3, 0) * Time.deltaTime;
				}
				else {
					transform.localScale = new Vector3 (0, 0, 0);
					gameObject.SetActive (false);
				}
				// effect is cleared at once, so the burst particles are created only once, at the
				// bubble's world position.
				if (effect) {
					effect = false;
					if (BaseGamePage.Current != null) {
						ParticleEleContainer pp = BaseGamePage.Current.gameContainer.gameObject.AddGo ("ParticleEleContainer").AddComponent<ParticleEleContainer> ();
						pp.gameObject.transform.position = transform.position;
						pp.Initialize (ParticleEleContainerData.ParticleEleContainerDatas ["BubbleDis"]);
						pp.AddParticles (new Vector3 (0, 0));
					}
				}
				break;
			case BubbleState.Breth:
				// Steps run one per frame once brethDelaytime passes delayBreathTime. Steps at
				// counts 20 to 10 push out, 11 in all, and counts 9 to 1 pull back, 9 in all.
				// Normal then resets the values and snaps the bubble back to its slot.
				if (brethTime <= 0) {
					BrethAngle = 0;
					brethDelaytime = 0F;
					firstSpeed = 0.3F;
					ChangeState (BubbleState.Normal);
				}
				else {
					brethDelaytime += Time.deltaTime;
					if (brethDelaytime > delayBreathTime) {
						// With BrethAngle 0, the previous step speeds are used again.
						if (BrethAngle != 0) {
							xBrethSpeed = firstSpeed * Mathf.Cos (BrethAngle);
							yBrethSpeed = firstSpeed * Mathf.Sin (BrethAngle);
						}

						if (brethTime > 9) {
							transform.localPosition += new Vector3 (System.Convert.ToSingle (xBrethSpeed), System.Convert.ToSingle (yBrethSpeed));
						}
						else {
							transform.localPosition -= new Vector3 (System.Convert.ToSingle (xBrethSpeed), System.Convert.ToSingle (yBrethSpeed));
						}
						brethTime--;
					}
				}
				break;
			case BubbleState.Down:
				break;
			case BubbleState.Effect:
				// Quadratic Bézier from (-115,-270) through (-40,-220) to (0,-270). Because
				// riseTime keeps growing, t speeds up: at 60 fps the first step adds about 0.0083.
				if (!effectPlayOver) {
					riseTime += Time.deltaTime;

					transform.localPosition = Vector2.zero;
					for (int i = 0; i < Vector2s.Count; i++) {
						Vector2 vv = AAA (i, Vector2s.Count - 1, t) * Vector2s [i];
						transform.localPosition += new Vector3 (vv.x, vv.y);
					}

					t += riseTime * AddSpeed;
					if (t >= 1) {
						effectPlayOver = true;
					}
				}
				break;
			case BubbleState.WillFall:
				break;
			default:
				break;
			}
		}

		Vector2 nextMoveLocalPosition;

		/// <summary>
		/// Repeats one Move-state step on copies, without changing moveTime, moveSpeed or the
		/// position. Only curDeltaTime and the scratch values are overwritten.
		/// </summary>
		public Vector3 GetNextMoveLocalPosition ()
		{
			Vector3 result = Vector3.zero;
			moveTimeTemp = moveTime + Time.deltaTime;
			moveSpeedTemp = moveSpeed;
			xMoveSpeedTemp = xMoveSpeed;
			yMoveSpeedTemp = yMoveSpeed;
			if (MoveAngle != 0) {
				if (moveTimeTemp > spriteFrameDelayDefault) {
					if (moveSpeedTemp <= minSpeed) {
						moveSpeedTemp = minSpeed;
					}
					else {
						moveSpeedTemp -= speedUp * Time.deltaTime;
					}
				}
				xMoveSpeedTemp = moveSpeedTemp * Mathf.Cos (MoveAngle);
				yMoveSpeedTemp = moveSpeedTemp * Mathf.Sin (MoveAngle);
			}

			curDeltaTime = 0.02f;
			if (curDeltaTime > Time.deltaTime) {
				curDeltaTime = Time.deltaTime;
			}

			X_ShiftTemp = System.Convert.ToSingle (xMoveSpeedTemp * curDeltaTime);
			Y_ShiftTemp = System.Convert.ToSingle (yMoveSpeedTemp * curDeltaTime);
			result = transform.localPosition + new Vector3 (X_ShiftTemp, Y_ShiftTemp);

			return result;
		}

		// Update is called once per frame
		protected void Update ()
		{
			// The sprite animation runs before movement, so both use the same frame's time.
			FrameAction ();
			MoveAction ();
		}

		/// <summary>
		/// set Intial position
		/// </summary>
		public void SetIntialPosition ()
		{
			if (newGridX >= 0) {
				// Uses the same slot formula as the Normal state, and logs the result.
				transform.localPosition = gridX % 2 == 0 ? new Vector2 (-197 + gridY * 44, -gridX * 40) : new Vector2 (-176 + gridY * 44, -gridX * 40);
				Debugger.Debug (string.Format ("########## newBubble {0},{1} at {2}", newGridX, gridY, transform.localPosition));
			}
			else {
				Debugger.Debug ("########## newBubble newGridX < 0 ");
			}
		}

		/// <summary>
		/// Order matters. Grid copies come first, then the sprite (reused or created), overlays,
		/// SetBubble, and finally placement. Placement here uses gridX, which equals newGridX at
		/// this point.
		/// </summary>
		public void Initialize (int inGridX, int inGridY, BubbleKind inBubbleKind, bool isToxic = false, bool isHaveRoundy = false, bool isAutoShoot = false)
		{
			kind = inBubbleKind;
			state = BubbleState.Normal;

			gridX = inGridX;
			gridY = inGridY;
			newGridX = gridX;
			newGridY = gridY;

			BubbleSprite = GetComponent<UI2DSprite> ();
			if (BubbleSprite == null) {
				BubbleSprite = gameObject.AddUISprite ("Bubble", "PlayScreen", "bubbles_4", 20, new Vector2 (0, 0));
			}

			if (isHaveRoundy) {
				IsHaveRoundy = isHaveRoundy;
				GameObject go = gameObject.AddGo ((GameObject)Instantiate (Res.GameObjects ["BubbleRoundy"]), "BubbleRoundyGo");
				bubbleRoundyEle = go.GetComponent<BubbleRoundyEle> ();
				bubbleRoundyEle.Intial ();
				bubbleRoundyEle.SetDepth (26);
			}

			// Depths 22, 23 and 24 place the bubble sprite between the toxic back layer and the
			// toxic front layer.
			if (isToxic) {
				ObstacleEnabled = true;

				IsToxic = isToxic;
				ToxicBacktGo = gameObject.AddGo ((GameObject)Instantiate (Res.GameObjects ["ToxicBack"]), "ToxicBacktGo");
				ToxicsEle toxicBackEle = ToxicBacktGo.GetComponent<ToxicsEle> ();
				toxicBackEle.Initialize ();

				ToxicFrontGo = gameObject.AddGo ((GameObject)Instantiate (Res.GameObjects ["ToxicFront"]), "ToxicFrontGo");
				toxicFrontUI2DSprite = ToxicFrontGo.GetComponent<UI2DSprite> ();

				toxicBackEle.SetDepth (22);
				BubbleSprite.depth = 23;
				toxicFrontUI2DSprite.depth = 24;
			}

			// The main sprite is cleared because the auto-shoot child draws the bubble.
			if (isAutoShoot) {
				ObstacleEnabled = true;

				IsAutoShoot = isAutoShoot;
				BubbleSprite.sprite2D = null;

				GameObject go = gameObject.AddGo ((GameObject)Instantiate (Res.GameObjects ["BubbleAutoShoot"]), "BubbleAutoShootGo");
				bubbleAutoShootEle = go.GetComponent<BubbleAutoShootEle> ();
				bubbleAutoShootEle.Intial ();
				bubbleAutoShootEle.SetDepth (26);
			}

			SetBubble ();


			if (gridX >= 0) {
				transform.localPosition = gridX % 2 == 0 ? new Vector2 (-197 + gridY * 44, -gridX * 40) : new Vector2 (-176 + gridY * 44, -gridX * 40);
			}
		}

		/// <summary>
		/// Starts at intialPosition, fades in and scales to 1 over 0.2 s, then tweens back to its
		/// slot. IsAutoShootMoving stops the Normal state from snapping it, and depth 60 draws it
		/// above others.
		/// </summary>
		public void SetAutoShootMove (Vector3 intialPosition)
		{
			IsAutoShootMoving = true;
			BubbleSprite.depth = 60;
			Vector3 curLocalPosition = transform.localPosition;
			transform.localPosition = intialPosition;
			BubbleSprite.alpha = 0f;
			DOTween.To (() => BubbleSprite.alpha, (float x) => BubbleSprite.alpha = x, 1f, 0.2f);
			transform.DOScale (1.0f, 0.2f);
			float range = Vector2.Distance (transform.localPosition, curLocalPosition);
			// Trips shorter than 0.4 s at 400 units/s (distance under 160) take a fixed 0.4 s.
			// Longer ones move at 400 units/s, so a 400-unit trip takes 1 s.
			float curTime = range / 400;
			if (curTime < 0.4f) {
				transform.DOLocalMove (curLocalPosition, 0.4f).OnComplete (AutoShootMoveComplete);
			} else {
				transform.DOLocalMove (curLocalPosition, 400).SetSpeedBased ().OnComplete (AutoShootMoveComplete);
			}
		}

		/// <summary>
		/// Restores normal depth 20 and lets the grid resume snapping before the callback runs.
		/// </summary>
		public void AutoShootMoveComplete ()
		{
			IsAutoShootMoving = false;
			BubbleSprite.depth = 20;

			if (AutoShootMoveCompleteAction != null) {
				AutoShootMoveCompleteAction ();
			}
		}

		public void SetBubble ()
		{

			string nums = string.Empty;
			// The "s" suffix changes only the colored bubble sprites.
			if (CommonSetting.Instance.IsBubbleTypeContainsNum) {
				nums = "s";
			}

			switch (kind) {

			case BubbleKind.Yellow:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_6" + nums);
				break;
			case BubbleKind.Red:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_9" + nums);
				break;
			case BubbleKind.Green:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_8" + nums);
				break;
			case BubbleKind.Purple:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_3" + nums);
				break;
			case BubbleKind.Dark:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_1" + nums);
				break;
			case BubbleKind.LightBlue:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_7" + nums);
				break;
			case BubbleKind.LightRed:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_2" + nums);
				break;
			case BubbleKind.Blue:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_4" + nums);
				break;
			case BubbleKind.Orange:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_5" + nums);
				break;
			case BubbleKind.Air:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_0");
				break;
			case BubbleKind.Money:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_jinbi");
				break;
			case BubbleKind.Ice:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_ice");
				break;
			case BubbleKind.Wood:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_wood");
				break;
			case BubbleKind.ElectricEffect:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_shandian");
				break;
			case BubbleKind.Special:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_baida");
				break;
			case BubbleKind.Bomb:
				// Bomb hides the existing sprite and points BubbleSprite at a new child sprite.
				// Later alpha and depth changes therefore act on the child, and spriteList drives
				// FrameAction.
				spriteList = new List<Sprite> ();
				spriteList.Add (Res.SpriteGet ("PlayScreen", "bubbles_zhadan_0"));
				spriteList.Add (Res.SpriteGet ("PlayScreen", "bubbles_zhadan_1"));

				if (BubbleSprite != null) {
					BubbleSprite.enabled = false;
				}
				BubbleSprite = gameObject.AddUISprite ("Bomb", spriteList [0], 20, new Vector2 (8, 8));
				BubbleSprite.gameObject.layer = LayerMask.NameToLayer ("UI");
				BubbleSprite.sprite2D = spriteList [0];
				BubbleSprite.MakePixelPerfect ();
				break;
			case BubbleKind.IronBall:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_ironball");
				break;
			case BubbleKind.Stone:
				// Stone, ToxicPlus, Sponge and AutoShoot start with their obstacle enabled.
				ObstacleEnabled = true;
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_stone");
				break;
			case BubbleKind.ToxicPlus:
				ObstacleEnabled = true;
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_toxic+");
				break;
			case BubbleKind.Sponge:
				ObstacleEnabled = true;
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_sponge");
				break;
			case BubbleKind.AutoShoot:
				ObstacleEnabled = true;
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_autoshoot");
				break;
			case BubbleKind.SameRemove:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "bubbles_removesame");
				break;
			// PlusShootBubble keeps whatever sprite is already set.
			case BubbleKind.PlusShootBubble:
				
				break;


				// 道具泡泡
			case BubbleKind.Null:
				BubbleSprite.sprite2D = null;
				break;
				
			case BubbleKind.ProSep:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "btn_baida");
				break;
			case BubbleKind.ProBom:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "btn_boom");
				break;
			case BubbleKind.PropIronBall:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "btn_ironball");
				break;
			case BubbleKind.PropLightning:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "btn_lightning");
				break;
			case BubbleKind.PropSameRemove:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "btn_removesame");
				break;
			case BubbleKind.PropAdd:
				BubbleSprite.sprite2D = Res.SpriteGet ("PlayScreen", "btn_addprops");
				break;
			default:
				break;
			}
			gameObject.SetActive (true);
		}
	}
}
