/*
 * Works as a lazily loaded store under the PlayerPrefs key "DailyChallengeContentData". Unlike the
 * other stores it reads and writes the serialized text without encryption. It has no fields yet,
 * and Intial does nothing.
 */
using UnityEngine;
using System;
using Assets.Game.Util;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class DailyChallengeContentData
	{
		private static DailyChallengeContentData _instance;
		public static DailyChallengeContentData Instance
		{
			get
			{
				if (_instance == null)
				{
					string str = PlayerPrefs.GetString("DailyChallengeContentData");
					if (!string.IsNullOrEmpty(str))
					{
						try
						{
							_instance = (DailyChallengeContentData)SerializerHelper.Deserialize(typeof(DailyChallengeContentData), str);
						}
						catch (Exception ex)
						{
							// A parse error is swallowed and a new empty instance is created
							// below.
							string exMsg = ex.Message;
						}
					}

					if (_instance == null)
					{
						_instance = new DailyChallengeContentData();
						_instance.Intial();
					}
				}

				return _instance;
			}
		}

		public void Intial()
		{
		}

		public void Save()
		{
			string str = SerializerHelper.Serialize(_instance);
			PlayerPrefs.SetString("DailyChallengeContentData", str);
		}
	}
}
