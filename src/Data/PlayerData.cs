/*
 * Holds the player's profile, coins, stamina, scores, handled order lists and social login fields
 * as one shared object under the "PlayerData" PlayerPrefs key. Instance loads it once: it decrypts
 * the stored string, or deserializes it as is when decryption fails. When nothing loads it falls
 * back to Intial defaults, and then it makes sure both handled lists exist. Other classes change
 * fields on Instance directly, such as the stamina refill in PhysicalValueBonusData, and Save must
 * be called to keep those changes.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class PlayerData
	{
		private static PlayerData _instance;

		[System.Xml.Serialization.XmlElementAttribute]
		public string userId=string.Empty;
		[System.Xml.Serialization.XmlElementAttribute]
		public string Name=string.Empty;
        [System.Xml.Serialization.XmlElementAttribute]
        public string UserIp = string.Empty;
		[System.Xml.Serialization.XmlElementAttribute]
		public string UId = string.Empty;
		[System.Xml.Serialization.XmlElementAttribute]
		public string DataID = string.Empty;
		[System.Xml.Serialization.XmlElementAttribute]
		public string GuestID = string.Empty;
		[System.Xml.Serialization.XmlElementAttribute] 
		public int Coins;
		[System.Xml.Serialization.XmlElementAttribute] 
		public int PhysicalValues;
		[System.Xml.Serialization.XmlElementAttribute]
		public int Score=0;
		[System.Xml.Serialization.XmlElementAttribute] 
		public int BonusScore = 0;
		[System.Xml.Serialization.XmlElementAttribute]
		public int HighScore = 0;
		[System.Xml.Serialization.XmlElementAttribute] 
		public bool IsNewRecord=false;
		/// <summary>
		/// Never null once Instance has returned.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute]
		public List<string> HandledOrderList;
		[System.Xml.Serialization.XmlElementAttribute]
		public List<string> HandledReissueList;
		[System.Xml.Serialization.XmlElementAttribute]
		public string SocialPlatform;
		[System.Xml.Serialization.XmlElementAttribute]
		public bool SocialBound;
		public string SocialToken;
		[System.Xml.Serialization.XmlElementAttribute]
		public string AeCenterToken; 
		[System.Xml.Serialization.XmlElementAttribute]
		public string AeCenterDataId;			
		[System.Xml.Serialization.XmlElementAttribute]
		public bool SocialLoginRewarded;

		public PlayerData()
		{
		}

		public static PlayerData Instance
		{
			get
			{
				if (_instance == null)
				{
					string data = UnityEngine.PlayerPrefs.GetString("PlayerData");

					if (!string.IsNullOrEmpty(data))
					{
						try
						{
							string decryptData = string.Empty;

							if (Security.TryDecrypt(data, out decryptData))
							{
								_instance = (PlayerData)Assets.Game.Util.SerializerHelper.Deserialize(typeof(PlayerData), decryptData);

							}
							else
								_instance = (PlayerData)Assets.Game.Util.SerializerHelper.Deserialize(typeof(PlayerData), data);

						}
						catch (Exception e)
						{
							string s= e.Message;
						}

					}

					if (_instance == null)
					{
						_instance = new PlayerData();
						_instance.Intial();
					}
					
					// Intial does not create these lists, so they are set here for fresh objects
					// as well as for loaded data that lacked them.
					if (_instance.HandledOrderList == null)
					{
						_instance.HandledOrderList = new List<string>();
					}
					
					if (_instance.HandledReissueList == null)
					{
						_instance.HandledReissueList = new List<string>();
					}
				}
				return _instance;
			}
		}
		/// <summary>
		/// Resets name, coins, stamina and scores only. IDs, social fields and the handled lists
		/// keep their values.
		/// </summary>
		public void Intial()
		{
			Name = "Player";
			Coins = 200;                       
			PhysicalValues = 5;                 
			Score = 0;                        
			BonusScore = 0;                  
			HighScore = 0;                   
			IsNewRecord = false;
		}
		/// <summary>
		/// Serializes the shared _instance, whichever object this is called on, then stores it
		/// encrypted.
		/// </summary>
		public void Save()
		{
			string data = Assets.Game.Util.SerializerHelper.Serialize(_instance);
			UnityEngine.PlayerPrefs.SetString("PlayerData", Security.Encrypt(data));
		}

	}

}
