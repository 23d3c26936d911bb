/*
 * Holds the player's progress for the single "Scene_Save" scene under the "SavaGameData"
 * PlayerPrefs key, with the same decrypt-or-raw load and encrypted Save as the other data classes.
 * When nothing loads, Intial builds one SceneData with one SceneLevelData per level.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Assets.Game.Util;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class SaveGameData
	{
		private static SaveGameData _instance;

		[XmlElement]
		public SceneData SceneData_Save = null;

		public SaveGameData()
		{
		}

		public static SaveGameData Instance
		{
			get
			{
				if (_instance == null)
				{
					// Save writes this same key, so the two strings must match for progress to
					// reload.
					string data = UnityEngine.PlayerPrefs.GetString("SavaGameData");

					if (!string.IsNullOrEmpty(data))
					{
						try
						{
							string decryptData = string.Empty;

							if (Security.TryDecrypt(data, out decryptData))
								_instance = (SaveGameData) SerializerHelper.Deserialize(typeof(SaveGameData), decryptData);
							else
								_instance = (SaveGameData) SerializerHelper.Deserialize(typeof(SaveGameData), data);
						}
						catch (Exception e)
						{
							string s=e.Message;
						}

					}

					if (_instance == null)
					{
						_instance = new SaveGameData();
						_instance.Intial(); 
					}

				}

				return _instance;
			}
		}

		public void Save()
		{
			string data = SerializerHelper.Serialize(_instance);
			UnityEngine.PlayerPrefs.SetString("SavaGameData", Security.Encrypt(data));
		}

		public void Intial()
		{
			SceneData_Save = new SceneData();
			SceneData_Save.SceneSerial = 1;
			SceneData_Save.SceneName = "Scene_Save";
			SceneData_Save.TotalStarNum = 0;
			SceneData_Save.IsLocked =false;
			SceneData_Save.IsPayUnlock =false;
			SceneData_Save.PropSlotUnlocked = new List<int>();
			SceneData_Save.PropSlotUnlocked.Add(1);
			SceneData_Save.PropSlotUnlocked.Add(2);

			SceneData_Save.SceneLevelDataList =  new List<SceneLevelData>();

			// Builds levels 1 to MaxLevel: 100 entries, with LevelSerial i at index i - 1, each
			// zeroed by its Intial.
			for(int i=1;i<=SaveGameConfig.MaxLevel;i++)
			{
				SceneLevelData temData = new SceneLevelData();
				temData.LevelSerial =i;
				temData.Intial();

				SceneData_Save.SceneLevelDataList.Add(temData);
			}

		}
		/// <summary>
		/// Ignores SceneSerial and returns the one stored scene, so serials 1 and 5 give the same
		/// object.
		/// </summary>
		public SceneData SceneDataGet(int SceneSerial)
		{
			return SceneData_Save;
		}

	}


}
