using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Soomla.Store;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Starts the game from the scene's UI root and holds what the pages share: the current layer
    /// and popup, the background music and the saving of the data classes.
    /// </summary>
    public class GameRoot : MonoBehaviour
    {
        public static GameRoot Instance;

        public static StoreData StoreData;

        public static float PauseAdDelay = 1f;
        public static int PauseAdInterval = 3;
        public static float PropAdDelay = 3f;
        public static int PropAdInterval = 3;

        public string CurLayer = "UI";
        public Pop CurPop;
        public AudioSource BgMusic;
        public AudioClip BgClipMain;
        public AudioClip BgClipGame;
        public Camera Camera;

        void Awake()
        {
            Instance = this;
            BgMusic = gameObject.AddComponent<AudioSource>();
            Camera = transform.GetChild(0).GetComponent<Camera>();
        }

        void Start()
        {
            Res.Intial();
            BgClipMain = Res.AudioClips["background_main"];
            ParticleEleContainerData.Intial();
            CommonSetting.Instance.LaunchCount++;
            DataSave("CommonSetting");

            new StoreEventHandler();
            StoreData = new StoreData();
            SoomlaStore.Initialize(StoreData);

            AeTracker.Initialize(GameConfig.Version);
            AeTracker.Login();
            AeTracker.RefreshPayReissue();

            // The energy popup is built here for LateUpdate to drive, after the frame's pages and popups; it stays hidden until shown.
            TipsPhysicalValuePop.Instance.gameObject.SetActive(false);
            HomePage.Instance.Show(true);
        }

        void LateUpdate()
        {
            TipsPhysicalValuePop.Instance.UpdateSelf();
        }

        void OnApplicationQuit()
        {
            DataSave();
        }

        /// <summary>
        /// Saves the data classes named in the underscore-joined list, or all of them for "".
        /// </summary>
        public void DataSave(string dataNames = "")
        {
            bool all = string.IsNullOrEmpty(dataNames);
            string names = "_" + dataNames + "_";
            if (all || names.Contains("_PlayerData_")) PlayerData.Instance.Save();
            if (all || names.Contains("_CommonSetting_")) CommonSetting.Instance.Save();
            if (all || names.Contains("_LoginData_")) LoginData.Instance.Save();
            if (all || names.Contains("_RoleBatteryData_")) RoleBatteryData.Instance.Save();
            if (all || names.Contains("_ClassicGameData_")) ClassicGameData.Instance.Save();
            if (all || names.Contains("_PropSlotData_")) PropSlotData.Instance.Save();
            if (all || names.Contains("_SaveGameData_")) SaveGameData.Instance.Save();
            if (all) PhysicalValueBonusData.Instance.Save();
        }
    }
}
