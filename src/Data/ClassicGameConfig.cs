/*
 * Holds the constants and mutable per-run state for classic mode. GameIntial resets the round
 * flags at the start of each game, while Intial does nothing. LevelPass, LevelDataSave and
 * takePros are not reset by GameIntial, so they keep their values unless other code changes them.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Component.Page;

namespace Assets.Scripts.Data
{
    public static class ClassicGameConfig
    {     
        public const int MaxLevel = 80 ;
        public const int UnlockStarNum = 140 ;
        public const int UnlockStarNumAll = 240 ;
        /// <summary>
        /// These names match the "Scene_" + serial names that ClassicGameData gives scenes 1 to 5.
        /// </summary>
        public static string[] SceneName = {"Scene_1", "Scene_2", "Scene_3", "Scene_4", "Scene_5" };

		public const int GRID_X_SIZE = 10 ;
		public const int GRID_Y_SIZE = 60 ;

        public const int MaxBt4GenerateCount = 5 ;

        public const float DownSpeed = 3.794f ;

		/// <summary>
		/// Maps scene serials 2 to 5 to a store item id; scene 1 has no entry.
		/// </summary>
		public static readonly Dictionary<int,string > IAPCheckOutID= new Dictionary<int, string>(){
			{2,StoreData.ROUNDY_SCENE.ItemId },
			{3,StoreData.ICECREAM_SCENE.ItemId },
			{4,StoreData.GREENTEA_SCENE.ItemId},
			{5,StoreData.POPCORN_SCENE.ItemId},
		};
		
		public static  GameState gameState ;
		
		public static List<int> takePros= new List<int>();
		
		public static bool popupSaveTip ;
		
		public static bool usingSaveMe ;
		
		public static bool hasUsedSaveMe ;
		
		public static int useSaveTime ;
		
		public static int useSaveCount ;
		
		public static bool willOver ;

		public static bool LevelUp ;
		
		public static bool LevelComplete ;
		
		public static bool LevelPass ;
		
		public static bool LevelDataSave ;
		
		public static int Combo = -1;
		
		public static void Intial()
		{

		}
		
		public static void GameIntial()
		{
			gameState = GameState.Start ;	
			popupSaveTip = false ;
			usingSaveMe = false ;
			hasUsedSaveMe = false ;
			// Each game starts with useSaveTime 1 and useSaveCount 0.
			useSaveTime = 1 ;
			useSaveCount = 0 ;
			willOver = false ;
			LevelComplete = false;
			LevelUp = false ;
			// Combo goes back to -1, the same value it starts with.
			Combo = -1;
		}
        
    }
}
