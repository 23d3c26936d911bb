/*
 * Holds global constants and price tables. The three proTake arrays are parallel, with 12 entries
 * each under the same index, e.g. index 0 costs 40 outside a game, 100 inside one, and sets an
 * in-game count of 2.
 */
using UnityEngine;

namespace Assets.Scripts.Data
{
    public class GameConfig
    {
        public const string Version = "1.0.0.0";

        /// <summary>
        /// Seven entries, one per index 0 to 6.
        /// </summary>
        public static int[] dailyBonusCoin = new int[] { 10, 20, 30, 40, 50, 80, 100 };

        public const float BonusHourSpace = 0.5f;

        public const int RefillPhysicalValuesCost = 100;

        public const int SaveMeCost = 100;

        public const int reduseScore = 100;
        public const int Toxic_ReduseScore = 1000;

        public static int[] proTakePrice = new int[] { 40, 30, 20, 80, 50, 30, 120, 80, 220, 220, 180, 50 };

        public static int[] proTakePriceInGame = new int[] { 100, 80, 100, 120, 100, 80, 180, 150, 280, 280, 220, 120 };

        public static int[] proTakeCountInGame = new int[] { 2, 1, 3, 1, 2, 1, 1, 1, 1, 1, 1, 1 };

        /// <summary>
        /// Six slot prices; the first is free.
        /// </summary>
        public static int[] PropSlotPrice = new int[] { 0, 100, 300, 500, 800, 1500 };

        public const int RoleReindeerEffect_TopMaxCount = 3;
    }
}
