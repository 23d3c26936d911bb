/*
 * Holds endless-mode tuning. Constants hold the default generation weights and the static fields
 * hold the weights in use, in pairs such as SameBubblePro 40 and probabilitySame. Intial restores
 * the weights and GameIntial resets per-run state. Some reset values are written as literals equal
 * to their constants, so changing only the constant does not change what Intial sets.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Component.Page;

namespace Assets.Scripts.Data
{
    public class EndlessGameConfig
    {
        public const int GRID_X_SIZE = 10 ;
		public const int GRID_Y_SIZE = 30 ;

		public const int EndLessMaxRow = 30;
		
		public const int OneLineHandWoodMaxNum = 2 ;

		public const int BubbleType = 5 ;

		public const int SameBubblePro = 40 ;

		public const int NoHandPro = 35 ;

		public const int BubblePro = 87 ;

		public const int ElePro = 1 ;

		public const int WoodPro = 1 ;

		public const int AirPro = 5 ;

		public const int CoinPro = 3 ;

		public const int IcePro = 3 ;

		// 有毒豆
		public const int ToxicPro = 5 ;
		
		/// <summary>
		/// These copies can change at runtime; Intial puts them back to the starting values.
		/// </summary>
		public static  int bubbleTypeColor = 5 ;

		public static int maxRow = 30;

		// 连续同色块概率系数
		public static int probabilitySame = 40 ;	
		
		// 连续非手块概率系数
		public static int probabilityNoHand = 35 ;

		// 单行手块最大数量		
		public static int oneRowWoodMaxNum = 2 ;
		
		// 普通块概率系数
		public static int probabilityBubble = 87 ;
		
		// 闪电块概率系数
		public static int probabilityEle = 1 ;
		
		// 气球块概率系数
		public static int probabilityAir = 5 ;

		public static int probabilityCoin = 3 ;
		
		// 钻头块概率系数
		public static int probabilityWood = 1 ;

        // 冰块
        public static int probabilityIce = 3;

        // 每行+1难度所需概率差
        public const int UpDifficult = 20;
        
        // 每行下降速度
        public const float DownSpeed = 3.794f ;
		
		public const float ChangeNeedScore = 50000f ;
		
		public static List<int> takePros= new List<int>();
		
		public static  GameState gameState ;
		
		public static  int Combo = -1 ;
		
		public static  int Difficult = 1 ;

        public static int endlessMoveTime;		

		
		/// <summary>
		/// probabilitySame, probabilityNoHand and probabilityBubble come from constants; the others
		/// are literals that match AirPro, CoinPro, WoodPro, IcePro and similar.
		/// </summary>
		public static void Intial()
		{			
			bubbleTypeColor = 5 ;
			
			maxRow = 30;
			
		    probabilitySame = EndlessGameConfig.SameBubblePro ;
			
			probabilityNoHand = EndlessGameConfig.NoHandPro;
			
			oneRowWoodMaxNum = 2 ;
			
			probabilityBubble = EndlessGameConfig.BubblePro;
			
			probabilityEle = 1 ;
			
			probabilityAir = 5 ;
			
			probabilityCoin = 3 ;
			
			probabilityWood = 1 ;

            probabilityIce = 3;
		}
		
		/// <summary>
		/// Every run starts with Combo -1, Difficult 1 and endlessMoveTime 0.
		/// </summary>
		public static void GameIntial()
		{
			gameState = GameState.Start ;	
			Combo = -1 ;
			Difficult = 1 ;
            endlessMoveTime = 0;
		}

        
    }
}
