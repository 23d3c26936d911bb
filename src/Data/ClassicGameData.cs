/*
 * Stores classic-mode progress for five scenes, each with lock flags, prop slots and 80 level
 * records, in PlayerPrefs under "ClassicGameData". Instance loads on first access: it tries to
 * decrypt the stored string, falls back to reading it as plain serialized text, and builds
 * defaults when nothing is stored or parsing fails. Save serializes the shared instance and
 * encrypts it. SceneDataUnlockRefresh recomputes star totals and unlocks the next scene once a
 * scene reaches the threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

namespace Assets.Scripts.Data
{
    [Serializable]
    public class ClassicGameData
    {       
        private static ClassicGameData _instance;

        public static ClassicGameData Instance
        {
            get
            {
                if (_instance == null)
                {
                    string str = PlayerPrefs.GetString("ClassicGameData");
                    if (! string.IsNullOrEmpty(str))
                    {
                        try
                        {
                            string json_resultVale = string.Empty;
                            // If decryption fails, the raw string is deserialized instead.
                            if (Security.TryDecrypt(str, out json_resultVale))
                            {
                                _instance =  (ClassicGameData)Game.Util.SerializerHelper.Deserialize(typeof(ClassicGameData), json_resultVale);
                            }
                            else
                            {
                                _instance =  (ClassicGameData)Game.Util.SerializerHelper.Deserialize(typeof(ClassicGameData), str);
                            }
                                                
                        }
                        catch (Exception ex)
                        {
                            // The error is swallowed, so _instance stays null and defaults are
                            // built below.
                            string exMsg = ex.Message;
                        }
                    }

                    if (_instance == null)
                    {
                        _instance = new ClassicGameData();
                        _instance.Intial();
                    }
                }

                return _instance;
            }
        }

		[XmlElement] 
        public int SceneSerialLastSelected;

        [XmlElement] 
        public List<SceneData> SceneDataList;


        public void Save()
        {
            // Serializes _instance and not this, so Save on any object writes the shared instance.
            string str = Game.Util.SerializerHelper.Serialize(_instance);
            PlayerPrefs.SetString("ClassicGameData", Security.Encrypt(str));
        }

        /// <summary>
        /// Scene 1 starts unlocked and scenes 2 to 5 locked. Scene 1 gets slot 1, scene 2 slots 1
        /// and 2, and scenes 3 to 5 slots 1 to 3. Each scene gets level serials 1 to MaxLevel,
        /// which makes 400 level records in all.
        /// </summary>
        public void Intial()
        {
			SceneSerialLastSelected = 1 ;
			
			SceneDataList = new List<SceneData>();
			for(int i= 1 ;i <= 5;i++ )
			{
                SceneData sceneData = new SceneData();
                sceneData.SceneSerial = i;
                sceneData.SceneName = "Scene_" + i.ToString();
                sceneData.TotalStarNum = 0;
                sceneData.IsLocked = true;                
				if(i == 1)
				{
					sceneData.IsLocked = false;
				}
                sceneData.IsPayUnlock = false;
                sceneData.PropSlotUnlocked = new List<int>();
                if (i == 1)
                {
                    sceneData.PropSlotUnlocked.Add(1);
                }
                else if (i == 2)
                {
                    sceneData.PropSlotUnlocked.Add(1);
                    sceneData.PropSlotUnlocked.Add(2);
                }
                else
                {
                    sceneData.PropSlotUnlocked.Add(1);
                    sceneData.PropSlotUnlocked.Add(2);
                    sceneData.PropSlotUnlocked.Add(3);
                }
                
				sceneData.SceneLevelDataList = new List<SceneLevelData>();
				for(int j = 1; j <= ClassicGameConfig.MaxLevel;j++)
				{
					SceneLevelData levelData = new SceneLevelData();
					levelData.LevelSerial = j;
					levelData.Intial();
					
					sceneData.SceneLevelDataList.Add(levelData);
				}
				
				SceneDataList.Add(sceneData);
			}
        }

        /// <summary>
        /// Linear search by serial that returns the first match, or null when the list is missing,
        /// empty or has no such serial.
        /// </summary>
        public SceneData SceneDataGet(int SceneSerial)
        {
            SceneData sceneData = null;
            if (SceneDataList == null || SceneDataList.Count <= 0)
            {
                return sceneData;
            }
            else
            {
                for (int i = 0; i < SceneDataList.Count; i++)
                {
                    SceneData sceneDataIn = SceneDataList[i];
                    if (sceneDataIn.SceneSerial == SceneSerial)
                    {
                        sceneData = sceneDataIn;
                        break;
                    }
                }
            }

            return sceneData;
        }

        /// <summary>
        /// 刷新解锁状态
        /// </summary>
        public void SceneDataUnlockRefresh()
        {
            // Assumes SceneDataList is not null. Unlocking only goes from locked to unlocked, e.g.
            // scene 2 reaching 140 stars opens scene 3.
            for (int i = 0; i < SceneDataList.Count; i++)
            {
                SceneData sceneData = SceneDataList[i];

                // Refreshes the scene's star total before it is compared with the threshold.
                sceneData.TotalStarNumRefresh();

				SceneData sceneDataNext = null;
				// Scene 5 has no following scene to unlock.
				if(sceneData.SceneSerial <= 4)
				{
					sceneDataNext = SceneDataGet(sceneData.SceneSerial + 1);
				}
				
				if(sceneDataNext != null)
				{
					if(sceneData.TotalStarNum >= ClassicGameConfig.UnlockStarNum)
					{
						if(sceneDataNext.IsLocked)
						{
							sceneDataNext.IsLocked = false ;
						}
					}
				}
            }
        }

    }
}
