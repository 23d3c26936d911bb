/*
 * Runs a 30-minute refill timer for PlayerData.PhysicalValues and keeps its start time under the
 * "PhysicalValueBonusData" PlayerPrefs key. Loading follows the same decrypt-or-raw fallback and
 * encrypted Save as the other data classes. GetPhysicalValueBonusTimeSpan returns the time left in
 * the current cycle. Once a cycle has passed, it credits whole cycles to the player and restarts
 * the timer, but it saves neither object.
 */
using System;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class PhysicalValueBonusData
	{
		private static PhysicalValueBonusData _instance;

		[System.Xml.Serialization.XmlElementAttribute]
		public DateTime PhysicalValueBonusDataTime;
		/// <summary>
		/// Scratch values from the last refill; they carry no XML element attribute.
		/// </summary>
		private TimeSpan timePass;
		private int PhysicalValuesAdd;

		public PhysicalValueBonusData()
		{
		}

		public static PhysicalValueBonusData Instance
		{
			get
			{
				if (_instance == null)
				{
					string data = UnityEngine.PlayerPrefs.GetString("PhysicalValueBonusData");

					if (!string.IsNullOrEmpty(data))
					{
						try
						{
							string decryptData = string.Empty;

							if (Security.TryDecrypt(data, out decryptData))
								_instance = (PhysicalValueBonusData) Assets.Game.Util.SerializerHelper.Deserialize(typeof(PhysicalValueBonusData),decryptData);
							else
								_instance = (PhysicalValueBonusData) Assets.Game.Util.SerializerHelper.Deserialize(typeof(PhysicalValueBonusData),data);
						}
						catch (Exception e)
						{
							string s=e.Message;
						}

					}

					if (_instance == null)
					{
						_instance = new PhysicalValueBonusData();
						_instance.Intial();
					}
				}
				return _instance;
			}
		}

		public void Save()
		{
			string data = Assets.Game.Util.SerializerHelper.Serialize(_instance);
			UnityEngine.PlayerPrefs.SetString("PhysicalValueBonusData", Security.Encrypt(data));
		}

		public void Intial()
		{
			// A fresh timer starts now, so the first unit is due 30 minutes later.
			PhysicalValueBonusDataTime = DateTime.Now;
		}

		public TimeSpan GetPhysicalValueBonusTimeSpan()
		{
			TimeSpan timespan = TimeSpan.FromMinutes(30);

			// A stamp in the future returns the full 30 minutes and changes nothing.
			if (DateTime.Now < PhysicalValueBonusDataTime)
			{
				return timespan;
			}
			else if (DateTime.Now >= PhysicalValueBonusDataTime && DateTime.Now <= PhysicalValueBonusDataTime.AddMinutes(30))
			{
				// 12 minutes elapsed leaves 18. At exactly 30 minutes this branch still applies
				// and returns zero without a refill.
				timespan = TimeSpan.FromMinutes(30.0) - (DateTime.Now - PhysicalValueBonusDataTime);
				return timespan;
			}
			else
			{
				timePass = DateTime.Now - PhysicalValueBonusDataTime;
				// Resetting to now drops the leftover part of a cycle. For example, 75 minutes
				// past the stamp counts as 2 whole units, and the
				// extra 15 minutes is lost.
				PhysicalValueBonusDataTime = DateTime.Now;
				// 95 minutes elapsed gives Floor(95 / 30) = 3 units, which is then kept between 0
				// and 5.
				PhysicalValuesAdd=Convert.ToInt32(Math.Floor(timePass.TotalMinutes / 30));

				if (PhysicalValuesAdd < 0)
				{
					PhysicalValuesAdd = 0;
				}
				else if (PhysicalValuesAdd > 5)
				{
					PhysicalValuesAdd = 5;
				}

				PlayerData.Instance.PhysicalValues +=PhysicalValuesAdd;
				// The total is capped at 5, so 4 stamina plus 3 units gives 5.
				if (PlayerData.Instance.PhysicalValues < 0)
				{
					PlayerData.Instance.PhysicalValues = 0;
				}
				else if (PlayerData.Instance.PhysicalValues > 5)
				{
					PlayerData.Instance.PhysicalValues=5;
				}
				// Zero tells the caller that a cycle has just completed.
				timespan = TimeSpan.FromMinutes(0);
				
				return timespan;
			}
		}

			

	}

}
