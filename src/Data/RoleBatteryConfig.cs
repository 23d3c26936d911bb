/*
 * Static lookup tables keyed by enum member: role, battery and scene prices, role store product
 * entries, role display offsets and battery effect values. Indexing any table with a member it
 * does not list throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Data
{
	public class RoleBatteryConfig
	{
		/// <summary>
		/// Lion alone has a fractional price, and it is the only role with non-empty entries in
		/// RoleIAP and RoleIAPMS.
		/// </summary>
		public static Dictionary<RoleType, float> RoleTakePrice = new Dictionary<RoleType, float>()
		{
			{RoleType.Roundy, 0},
			{RoleType.Hippo, 1000},
			{RoleType.Zebra, 2000},
			{RoleType.Elephants, 3000},
			{RoleType.Lion, 9.99f},
			{RoleType.Reindeer, 5000}
		};

		public static Dictionary<RoleType, string> RoleIAP = new Dictionary<RoleType,string>()
		{ 
			{ RoleType.Roundy, "" },
			{ RoleType.Hippo, "" },
			{ RoleType.Zebra, "" },
			{ RoleType.Elephants, "" },
			{ RoleType.Lion, "1085" },
			{ RoleType.Reindeer, "" }

		};

		public static Dictionary<RoleType, string> RoleIAPMS = new Dictionary<RoleType, string>()
		{ 
			{ RoleType.Roundy, "" },
			{ RoleType.Hippo, "" },
			{ RoleType.Zebra, "" },
			{ RoleType.Elephants, "" },
			{ RoleType.Lion, "bubble2_1_lion" },
			{ RoleType.Reindeer, "" }

		};

		public static Dictionary<RoleType, Vector2> RolePosition = new Dictionary<RoleType,Vector2>()
		{ 
			{RoleType.Roundy, new Vector2(-135,-270)},
			{RoleType.Hippo, new Vector2(-128,-251)},
			{RoleType.Zebra, new Vector2(-130,-268)},
			{RoleType.Elephants, new Vector2(-140,-267)},
			{RoleType.Lion, new Vector2(-130,-272)},
			{RoleType.Reindeer, new Vector2(-132,-270)}
		};

		public static Dictionary<BatteryType, int> BatteryTakePrice = new Dictionary<BatteryType, int>()
		{
			{BatteryType.bt1, 0},
			{BatteryType.bt2, 200},
			{BatteryType.bt3, 500},
			{BatteryType.bt4, 1000},
			{BatteryType.bt5, 2000}
		};

		/// <summary>
		/// Values are not on one scale: bt2 and bt5 hold fractions (0.05 and 0.2), while bt3 and
		/// bt4 hold 100 and 5.
		/// </summary>
		public static Dictionary<BatteryType, float> BatteryEffectValue = new Dictionary<BatteryType, float>()
		{
			{BatteryType.bt1, 0},
			{BatteryType.bt2, 5f/100},
			{BatteryType.bt3, 100},
			{BatteryType.bt4, 5},
			{BatteryType.bt5, 20f/100}
		};

        public const int RoleReindeerEffect_TopMaxCount = 3;

        /// <summary>
        /// SaveGameConfig declares a separate constant with the same name and value.
        /// </summary>
        public const int MaxBt4GenerateCount = 5;

		/// <summary>
		/// Valentine alone has a negative price.
		/// </summary>
		public static Dictionary<SceneType, float> SceneTakePrice = new Dictionary<SceneType, float>()
		{
			{SceneType.Default, 0},
			{SceneType.Christmas, 2000},
			{SceneType.Valentine, -1}
		};

	}

}
