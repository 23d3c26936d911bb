/*
 * Records which endless-mode prop slots are unlocked, under the "PropSlotData" PlayerPrefs key.
 * Loading uses the shared pattern: decrypt, or deserialize the stored string as is, and fall back
 * to Intial defaults on any failure.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Assets.Game.Util;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class PropSlotData
	{
		private static PropSlotData _instance;
		
		[XmlElement]
		public List<int> EndLessPropSlotUnlocked = null;

		public PropSlotData ()
		{
		}

		public static PropSlotData Instance
		{
			get

			{
				if (_instance == null)
				{
					string data = UnityEngine.PlayerPrefs.GetString("PropSlotData");

					if (!string.IsNullOrEmpty(data))
					{
						try
						{
							string decryptData = string.Empty;

							if (Security.TryDecrypt(data, out decryptData))
								_instance = (PropSlotData) SerializerHelper.Deserialize(typeof(PropSlotData), decryptData);
							else
								_instance = (PropSlotData) SerializerHelper.Deserialize(typeof(PropSlotData), data);
						}
						catch (Exception e)
						{
							string s=e.Message;
						}

					}

					if (_instance == null)
					{
						_instance = new PropSlotData();
						_instance.Intial(); 
					}

				}

				return _instance;
			}
		}

		public void Save()
		{
			// Goes through Instance, so saving before any access first loads or creates the shared
			// object.
			string data = SerializerHelper.Serialize(Instance);
			UnityEngine.PlayerPrefs.SetString("PropSlotData", Security.Encrypt(data));
		}

		public void Intial()
		{
			// Replaces any existing list, so calling this on a loaded object discards its unlocks.
			EndLessPropSlotUnlocked = new List<int>();
			EndLessPropSlotUnlocked.Add(1);
			EndLessPropSlotUnlocked.Add(2);
			EndLessPropSlotUnlocked.Add(3);
		}

	}
}
