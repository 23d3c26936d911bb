/*
 * Stores which roles, batteries and scenes the player has unlocked and which one of each is
 * selected, under the "RoleBatteryData" PlayerPrefs key. It uses the same decrypt-or-raw load,
 * default fallback and encrypted Save as the other data classes. Entries are UnlockedState pairs
 * matched by Name. The names are spelled like the RoleType, BatteryType and SceneType members used
 * in RoleBatteryConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Assets.Game.Util;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class RoleBatteryData
	{
		private static RoleBatteryData _instance;

		[XmlElement]
		public UnlockedState RoleSelected = null;
		[XmlElement]
		public List<UnlockedState> RoleUnlocked=null;
		[XmlElement]
		public UnlockedState BatterySelected = null;
		[XmlElement]
		public List<UnlockedState> BatteryUnlocked = null;
		[XmlElement]
		public UnlockedState SceneSelected = null;
		[XmlElement]
		public List<UnlockedState> SceneUnlocked = null;

		public RoleBatteryData ()
		{
		}

		public static RoleBatteryData Instance
		{
			get
			{
				if (_instance == null)
				{
					string data = UnityEngine.PlayerPrefs.GetString("RoleBatteryData");

					if (!string.IsNullOrEmpty(data))
					{
						try
						{
							string decryptData = string.Empty;

							if (Security.TryDecrypt(data, out decryptData))
								_instance = (RoleBatteryData) Assets.Game.Util.SerializerHelper.Deserialize(typeof(RoleBatteryData), decryptData);
							else
								_instance = (RoleBatteryData) Assets.Game.Util.SerializerHelper.Deserialize(typeof(RoleBatteryData),data);
						}
						catch (Exception e)
						{
							string s=e.Message;
						}

					}

					if (_instance == null)
					{
						_instance = new RoleBatteryData();
						_instance.Intial();
					}
				}

				return _instance;
			}
		}

		public void Save()
		{
			// Goes through Instance, so it loads or creates the shared object first if needed.
			string data = SerializerHelper.Serialize(Instance);
			UnityEngine.PlayerPrefs.SetString("RoleBatteryData", Security.Encrypt(data));
		}

		public void Intial()
		{
			// Replaces all three lists and selections, discarding any progress this object held.
			RoleUnlocked= new List<UnlockedState>();

			// Reindeer is listed first but starts locked; Roundy is the only role unlocked by
			// default.
			RoleUnlocked.Add(new UnlockedState("Reindeer", false));

			RoleUnlocked.Add(new UnlockedState("Roundy", true));
			RoleUnlocked.Add(new UnlockedState("Hippo", false));
			RoleUnlocked.Add(new UnlockedState("Zebra", false));
			RoleUnlocked.Add(new UnlockedState("Elephants", false));
			RoleUnlocked.Add(new UnlockedState("Lion", false));

			// Here the selection is the same object as its list entry, so a change to IsUnlocked
			// shows in both. FirstOrDefault gives null if no entry has that name.
			RoleSelected = RoleUnlocked.FirstOrDefault(p => p.Name == "Roundy");

			BatteryUnlocked = new List<UnlockedState>();
			BatteryUnlocked.Add(new UnlockedState("bt1", true));
			BatteryUnlocked.Add(new UnlockedState("bt2", false));
			BatteryUnlocked.Add(new UnlockedState("bt3", false));
			BatteryUnlocked.Add(new UnlockedState("bt4", false));
			BatteryUnlocked.Add(new UnlockedState("bt5", false));

			BatterySelected = BatteryUnlocked.FirstOrDefault(p => p.Name == "bt1");

			SceneUnlocked = new List<UnlockedState>();
			SceneUnlocked.Add(new UnlockedState("Default", true));
			SceneUnlocked.Add(new UnlockedState("Christmas", false));
			SceneUnlocked.Add(new UnlockedState("Valentine", false));

			SceneSelected = SceneUnlocked.FirstOrDefault(p => p.Name == "Default");
		}
	}
}
