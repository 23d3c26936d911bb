/*
 * Stores player settings in PlayerPrefs under "CommonSetting", the same way as ClassicGameData.
 * Instance loads on first access, tries to decrypt first, falls back to plain serialized text, and
 * uses defaults from Intial when nothing is stored or parsing fails. Save writes the shared
 * instance encrypted.
 */
using UnityEngine;
using System;
using Assets.Game.Util;
using System.Xml;
using System.Xml.Serialization;

namespace Assets.Scripts.Data
{
    [Serializable]
    public class CommonSetting
    {
        private static CommonSetting _instance;
        public static CommonSetting Instance
        {
            get
            {
                if ( _instance == null){

                    string str = PlayerPrefs.GetString("CommonSetting");
                    if (!string.IsNullOrEmpty(str))
                    {
                        try
                        {
                            string json_resultVale = string.Empty;
                            if (Security.TryDecrypt(str, out json_resultVale))
                            {
                                _instance =  (CommonSetting)SerializerHelper.Deserialize(typeof(CommonSetting), json_resultVale);
                            }
                            else
                            {
                                _instance =  (CommonSetting)SerializerHelper.Deserialize(typeof(CommonSetting), str);
                            }                                     
                        }
                        catch (Exception ex)
                        {
                            // The error is swallowed; _instance stays null and defaults are built
                            // below.
                            string exMsg = ex.Message;                          
                        }
                    }

                    if (_instance == null)
                    {
                        _instance = new CommonSetting();
                        _instance.Intial();
                    }
                }

                return _instance;
            }
        }

        [XmlElement] 
        public bool IsMusic;

        [XmlElement] 
        public bool IsSound;
		
		[XmlElement] 
		public bool IsBubbleTypeContainsNum;

		[XmlElement] 
		public int ShootType;

		[XmlElement] 
		public int LaunchCount;

		[XmlElement] 
        public bool IsRated;
        
        [XmlElement]
        public bool IsRateScreenSkip;

        public bool ShowRateAfterPurchase;

        [XmlElement] 
        public DateTime LastRateScreenShowTime;

		[XmlElement] 
		public bool IsShowHelpScreen;

        [XmlElement]
        public bool IsShowFacebookTip;

        [XmlElement]
        public bool IsFacebookLogined;

        [XmlElement]
        public bool IsChristmasGet;
		

		/// <summary>
		/// Fields left out here keep the type defaults: ShowRateAfterPurchase and IsShowFacebookTip
		/// are false, and LastRateScreenShowTime is DateTime.MinValue.
		/// </summary>
		public void Intial()
		{			
			IsMusic = true;			
			IsSound = true;
			IsBubbleTypeContainsNum = false;
			ShootType = 1;
			LaunchCount = 0;
			IsRated = false;
            IsRateScreenSkip = false;
            IsFacebookLogined = false;
			IsShowHelpScreen = false;
			IsChristmasGet = false;
		}

		public  void Save()
		{
            // Serializes _instance, so calling Save on any object writes the shared settings.
            string str = SerializerHelper.Serialize(_instance);
			PlayerPrefs.SetString("CommonSetting", Security.Encrypt(str));
		}




    }
}
