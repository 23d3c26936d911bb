/*
 * Holds constants and static per-run state for the level-based "Scene_Save" mode, plus extension
 * methods on SaveLevelData. The mutable static fields are shared by all code during a run, and
 * GameIntial resets them before a new game; Intial does nothing. The Has* methods search a level's
 * Rows text for bubble codes supplied by BubbleKindHelper.
 */
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using UnityEngine;

namespace Assets.Scripts.Data
{
	public static class SaveGameConfig
	{
		public static string SceneName = "Scene_Save";

		public const int MaxLevel = 100;

		public const int UnlockStarNumAll = 300;

		public const int GRID_X_SIZE = 10;

		public const int GRID_Y_SIZE = 60;

		public const int MaxBt4GenerateCount = 5;

		/// <summary>
		/// GameIntial does not clear this list, so its contents survive a restart unless other code
		/// clears it.
		/// </summary>
		public static List<int> takePros = new List<int>();

		public static GameState gameState;

		public static bool popupSaveTip;

		public static bool usingSaveMe;

		public static bool hasUsedSaveMe;

		public static int useSaveCount;

		public static SrSaveMeType srSaveMeType;

		public static bool willOver;

		#region SR

		public static readonly Vector2 SR_SpongeAdjustPosition = new Vector2(0, -14.75f);

		/// <summary>
		/// 特效气泡掉落的位置 
		/// </summary>
		public static readonly Vector2 SR_BubbleEffectWaterPosition = new Vector2(0, 59f / 3);

		public static readonly float SR_SmallRoundyFallPositionY = -235f;

		public const int SR_UnlcokNeedStar = 20;

		public const float SR_BubbleLayerMoveSpeed = 120;

		public const float SR_BubbleContainerIntialY = 312f;

		public const float SR_BubbleMaxHeight = -40;

		public const float SR_BubbleNeedMoveValue = 60f;//气泡下一次需要移动的距离

		public const int SR_AddShootBubbleCount = 10;

		// 毒泡特效
		public const int SR_Toxic_ReduseScore = 3;

		public const float SR_WaterMinHeight = -190;

		public const float SR_WaterInitHeight = -308;

		/// <summary>
		/// Current and target water heights both start at SR_WaterInitHeight, and GameIntial puts
		/// them back there.
		/// </summary>
		public static float SR_WaterCurHeight = SR_WaterInitHeight;

		public static float SR_WaterTarHeight = SR_WaterInitHeight;

		public const int SR_ShootCountEffectWater = 6;

		// 加气泡
		public const int SR_PlusShootBubble_AddCount = 3;

		/// <summary>
		/// -1 is the start value, which GameIntial restores.
		/// </summary>
		public static int Combo = -1;

		// 道具加气泡
		public const int SR_PropAddShootBubble_AddCount = 5;

		public static bool LevelUp = false;

		public static bool LevelComplete = false;

		public const int SR_SaveMeCost_AddShootBubble = 220;
		
		public const int SR_SaveMeCost_MoreLife = 150;

		public static bool LevelPass = false;



		public const int SR_RoundyScore = 500;

		public static bool LevelDataSave;

		#endregion








		#region 初始化，用于游戏重新开始的重新设置


		public static void Intial()
		{
		}

		/// <summary>
		/// Resets per-run state to its start values. takePros, LevelPass and LevelDataSave are left
		/// as they are.
		/// </summary>
		public static void GameIntial()
		{
			gameState = GameState.Start;

			SR_WaterCurHeight = SR_WaterInitHeight;
			SR_WaterTarHeight = SR_WaterInitHeight;

			popupSaveTip = false;

			usingSaveMe = false;

			hasUsedSaveMe = false;

			useSaveCount = 0;

			srSaveMeType = SrSaveMeType.None;

			willOver = false;

			LevelComplete = false;
			LevelUp = false;

			Combo = -1;
		}

		#endregion

		public static bool HasKind(this SaveLevelData data, BubbleKind kind)
		{
			// A plain substring search over Rows, so a code matches wherever its characters appear
			// in the text.
			return data.Rows.Contains(BubbleKindHelper.GetCode(kind));
		}

		public static bool HasRoundy(this SaveLevelData data)
		{
            return data.Rows.Contains("0");
		}

		public static bool HasToxic(this SaveLevelData data)
		{
			// Returns true at the first toxic code found, and false when the set of codes is
			// empty.
			var codes = BubbleKindHelper.GetToxicCodes();

			foreach (var code in codes)
			{
				if (data.Rows.Contains(code))
				{
					return true;
				}
			}
			
			return false;
		}
	}
}
