/*
 * Loads the bundled save-mode level layouts once, in memory only, from the
 * "Scene_SaveRoundy_Level_Data" text asset in Res.SceneLevelData.
 */
using System;
using System.Xml.Serialization;
using Assets.Game.Util;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class SaveSceneLevelData
	{
		private static SaveSceneLevelData _instance;

		public SaveLevelDatas Scene_SaveRoundy;

		public static SaveSceneLevelData Instance
		{
			get {
				if (_instance == null)
				{
					_instance = new SaveSceneLevelData();
					_instance.Intial();
				}
				return _instance;
			}
		}

		public void Intial()
        {
            Scene_SaveRoundy = (SaveLevelDatas)SerializerHelper.Deserialize(typeof(SaveLevelDatas), Res.SceneLevelData["Scene_SaveRoundy_Level_Data"].text);


        }
		
		public SaveLevelData LevelDataGet(int inSceneSerial, int inLevelSerial)
		{
			SaveLevelData temLevelData= null;

			if(Scene_SaveRoundy == null)
				return temLevelData;
				
			// The scene serial is not used. Levels 1 to 100 map to Items[0] through Items[99], so
			// level 1 gives Items[0], and Items must hold at least as many entries as the
			// requested level.
			if(inLevelSerial <1 || inLevelSerial>100)
				return temLevelData;

            temLevelData = Scene_SaveRoundy.Items[inLevelSerial -1 ];

			return temLevelData;
		}


	}

}
