/*
 * Per-scene and per-level progress records serialized inside SaveGameData. SceneData holds a
 * scene's unlock flags, prop slots and list of SceneLevelData, and derives its star total from
 * that list. Each SceneLevelData keeps one level's stars, scores and coins.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class SceneData
	{
		[XmlElement]
		public int SceneSerial;
		[XmlElement]
		public string SceneName;
		[XmlElement]
		public int TotalStarNum; 
		[XmlElement]
		public bool IsLocked = false;
		[XmlElement]
		public bool IsPayUnlock = false;
		[XmlElement]
		public bool IsUnlockTip = false;
		[XmlElement]
		public List<int> PropSlotUnlocked = null;
		[XmlElement]
		public List<SceneLevelData> SceneLevelDataList = null;

		public SceneData()
		{
		}

        /// <summary>
        /// 用于 开启，刷新总得星的数量
        /// </summary>
        public void TotalStarNumRefresh()
        {
            // The total is recomputed from scratch, so a null or empty list leaves it at 0.
            TotalStarNum = 0;

            if (SceneLevelDataList == null || SceneLevelDataList.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < SceneLevelDataList.Count; i++)
            {
                var sceneLevelData = SceneLevelDataList[i];
                // Sums each level's best stars, not StarNum: MaxStarNum values of 3, 2 and 0 give
                // 5.
                TotalStarNum += sceneLevelData.MaxStarNum;
            }
        }

		public SceneLevelData SceneLevelDataGet(int levelSerial)
		{
			SceneLevelData temSceneLevelData = null;
			
			if (SceneLevelDataList == null || SceneLevelDataList.Count <= 0)
			{
				return temSceneLevelData;
			}
			
			// Searches linearly by LevelSerial rather than by index, and returns the first match,
			// or null when none matches.
			for (int i = 0; i < SceneLevelDataList.Count; i++)
			{
				var temLevelData = SceneLevelDataList[i];

				if(temLevelData.LevelSerial ==levelSerial)
				{
					 temSceneLevelData =  temLevelData;
					 break;
				}
			}

			return temSceneLevelData;
		}


	}


	[Serializable]
	public class SceneLevelData
	{

		[XmlElement]
		public int LevelSerial; 
		[XmlElement]
		public int StarNum;
		[XmlElement]
		public int MaxStarNum;
		[XmlElement]
		public int Score=0;
		[XmlElement] 
		public int BonusScore = 0;
		[XmlElement]
		public int HighScore = 0;
		[XmlElement] 
		public bool IsNewRecord=false;
		[XmlElement]
		public int GetCoin = 0; 


		public SceneLevelData()
		{
		}

		/// <summary>
		/// Clears progress but keeps LevelSerial, which the caller sets beforehand.
		/// </summary>
		public void Intial()
		{
			StarNum=0;
			MaxStarNum =0; 
			Score=0;  
			BonusScore = 0;
			HighScore = 0; 
			IsNewRecord=false;
			GetCoin = 0; 
		}

	}





}
