/*
 * Tracks a daily login streak of up to seven days and stores it under the "LoginData" PlayerPrefs
 * key. Instance loads one shared object on first use and caches it. GetLoginBonusDay advances the
 * streak from the clock, and Save writes it back encrypted, so the streak change is kept only once
 * Save is called.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using Assets.Game.Util;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class LoginData
	{
		private static LoginData _instance;

		[XmlElement]
		public DateTime LoginedDataTime;
		[XmlElement]
		public int SerialDays;
		
		public LoginData()
		{
		}

		public static LoginData Instance
		{
			get
			{
				if (_instance == null)
				{
					string data = PlayerPrefs.GetString("LoginData");

					if (!string.IsNullOrEmpty(data))
					{
						try
						{
							string decryptData = string.Empty;

							// If decryption fails, the stored string is deserialized as is. Any
							// exception leaves _instance null, so the defaults below apply.
							if (Security.TryDecrypt(data, out decryptData))
								_instance = (LoginData)SerializerHelper.Deserialize(typeof(LoginData), decryptData);
							else
								_instance = (LoginData)SerializerHelper.Deserialize(typeof(LoginData), data);
						}
						catch (Exception e)
						{
							string s=e.Message;
						}

					}

					if (_instance == null)
					{
						_instance = new LoginData();
						_instance.Intial();
					}
				}
				return _instance;
			}
		}

		public void Intial()
		{
			// Stamps midnight of yesterday, so the first GetLoginBonusDay call today lands in the
			// next-day window and starts the streak at 1.
			LoginedDataTime = Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"));
			SerialDays = 0;
		}
		
		public void Save()
		{
			string data = SerializerHelper.Serialize(_instance);
			PlayerPrefs.SetString("LoginData", Security.Encrypt(data));
		}

		public int GetLoginBonusDay()
		{
			int serialDay = 0;
			// A clock set before the stamp resets the streak and grants nothing.
			if (DateTime.Now < LoginedDataTime)
			{
				SerialDays = 0;
				return serialDay;
			}
			// Same day as the stamp: the day is already counted, so it returns 0 and changes
			// nothing.
			if (DateTime.Now >= LoginedDataTime && DateTime.Now < LoginedDataTime.AddDays(1))
				return serialDay;
			// Stamp Monday 00:00, now Tuesday 10:00: a streak of 3 becomes 4, never above 7, and
			// the stamp moves to Tuesday 00:00.
			if (DateTime.Now >= LoginedDataTime.AddDays(1) && DateTime.Now < LoginedDataTime.AddDays(2))
			{
				SerialDays +=1;
				if (SerialDays > 7) SerialDays = 7;
				LoginedDataTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
				serialDay = SerialDays;
				return serialDay;
			}
			
			// Two or more days after the stamp, the streak restarts at 1.
			SerialDays = 0;
			SerialDays += 1;
			LoginedDataTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
			serialDay = SerialDays;
			return serialDay;
		}

	}

}
