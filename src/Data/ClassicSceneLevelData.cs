/*
 * Loads read-only level layouts for five scenes from text resources in Res.SceneLevelData on first
 * Instance access. LevelDataGet maps a scene and level pair to one LevelData. Nothing here is
 * saved, and LevelDatasList is created empty and not filled.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Assets.Game.Util;
using Assets.Scripts.Util;

namespace Assets.Scripts.Data
{
    [Serializable]
    public class ClassicSceneLevelData
    {       
        private static ClassicSceneLevelData _instance;
        public static ClassicSceneLevelData Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ClassicSceneLevelData();
					_instance.Intial();
                }

                return _instance;
            }
        }
        
        public List<LevelDatas> LevelDatasList ;
        public LevelDatas Scene_1;
        public LevelDatas Scene_2;
        public LevelDatas Scene_3;
        public LevelDatas Scene_4;
        public LevelDatas Scene_5;

        public void Intial()
        {
			LevelDatasList = new List<LevelDatas>();
            // Each key must exist in Res.SceneLevelData; a missing key or unreadable text throws
            // out of Intial and the Instance getter.
            Scene_1 = (LevelDatas)SerializerHelper.Deserialize(typeof(LevelDatas), Res.SceneLevelData["Scene_1_Level_Data"].text);
            Scene_2 = (LevelDatas)SerializerHelper.Deserialize(typeof(LevelDatas), Res.SceneLevelData["Scene_2_Level_Data"].text);
            Scene_3 = (LevelDatas)SerializerHelper.Deserialize(typeof(LevelDatas), Res.SceneLevelData["Scene_3_Level_Data"].text);
            Scene_4 = (LevelDatas)SerializerHelper.Deserialize(typeof(LevelDatas), Res.SceneLevelData["Scene_4_Level_Data"].text);
            Scene_5 = (LevelDatas)SerializerHelper.Deserialize(typeof(LevelDatas), Res.SceneLevelData["Scene_5_Level_Data"].text);

		}

        /// <summary>
        /// Returns null for a scene outside 1 to 5 or a level outside 1 to MaxLevel; otherwise
        /// returns Items[level-1], e.g. (2, 1) gives Scene_2.Items[0]. Items must hold that many
        /// entries.
        /// </summary>
        public LevelData LevelDataGet(int inSceneSerial, int inLevelSerial)
        {
            LevelData levelData = null;
            LevelDatas levelDatas = null;
            switch (inSceneSerial)
            {
                case 1:
                    levelDatas = Scene_1;
                    break;
                case 2:
                    levelDatas = Scene_2;
                    break;
                case 3:
                    levelDatas = Scene_3;
                    break;
                case 4:
                    levelDatas = Scene_4;
                    break;
                case 5:
                    levelDatas = Scene_5;
                    break;

            }
            if (levelDatas == null)
            {
                return levelData;
            }
			if(inLevelSerial < 1||inLevelSerial > ClassicGameConfig.MaxLevel)
			{
				return levelData;
			}
			
			levelData = levelDatas.Items[inLevelSerial-1];
			
            return levelData;
        }

    }

    /// <summary>
    /// XML holder for one scene's levels, one Items element per level in level order.
    /// </summary>
    [Serializable]
    public  class LevelDatas
    {
        [XmlElement] 
        public List<LevelData> Items;      
    }

    /// <summary>
    /// One level as stored in the resource text.
    /// </summary>
    [Serializable]
    public class LevelData
    {
        [XmlElement] 
        public string Rows;
        [XmlElement] 
        public int Level;
		[XmlElement] 
		public int InitRows;
    }
}
