/*
 * Builds the popup that lists heroes, turrets and scenes in three tabbed scroll views, one row per
 * entry in RoleBatteryData's unlocked lists, with prices and purchase ids taken from
 * RoleBatteryConfig. Instance creates the object on first access and runs Initialize once. Close
 * destroys it and clears the static reference, so the next access rebuilds every row from current
 * data. Pressing a tab hotspot sets curSelect, and SelectRefresh then slides the highlight to that
 * tab and leaves only its list active. Each row gets a SelectAction callback that redraws every
 * row of its own list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;

namespace Assets.Scripts.Component.Page
{
    public class RoleBatteryPop : Pop
    {
        //单例
        private static RoleBatteryPop _instance;
        /// <summary>
        /// Lazily created singleton: the first access adds a "RoleBatteryPop" object to
        /// UIRoot.list[0] and initializes it; later accesses return that object until Close sets
        /// _instance back to null.
        /// </summary>
        public static RoleBatteryPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("RoleBatteryPop", "POP").AddComponent<RoleBatteryPop>();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

        public System.Action CoinRefreshAction;

        /// <summary>
        /// Current tab: 0 heroes, 1 turrets, 2 scenes; SelectRefresh does nothing for any other
        /// value.
        /// </summary>
        private int curSelect;

        private UI2DSprite titleSelect;
        /// <summary>
        /// The tab centres are 160 apart, the same as the hotspot width, so the three 160-wide
        /// hotspots sit edge to edge and titleSelect slides between x = -160, 0 and 160.
        /// </summary>
        private Vector2 heroesSelectPosition=new Vector2(-160,0);
        private Vector2 turretsSelectPosition=new Vector2(0,0);
        private Vector2 scenesSelectPosition=new Vector2(160,0);
        
        private UI2DSprite heroesSelect;
        private UI2DSprite turretsSelect;
        private UI2DSprite scenesSelect;

        private Sprite coinSprite;
        private Sprite unlockBtnSprite;
        private Sprite selectSprite;
        private Sprite unSelectSprite;

        private List<RoleEle> roleEleList;
        private GameObject roleListGo;
        /// <summary>
        /// Row i of the role list sits at roleItemTopPosition minus roleItemHeight * i; the battery
        /// and scene fields below follow the same rule.
        /// </summary>
        private Vector3 roleItemTopPosition;
        private float roleItemHeight;

        private List<BatteryEle> batteryEleList;
        private GameObject batteryListGo;
        private Vector3 batteryItemTopPosition;
        private float batteryItemHeight;

        private List<SceneEle> sceneEleList;
        private GameObject sceneListGo;
        private Vector3 sceneItemTopPosition;
        private float sceneItemHeight;

        /// <summary>
        /// Every list must exist before the closing SelectRefresh call, because that call toggles
        /// roleListGo, batteryListGo and sceneListGo.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            
            UI2DSprite bg = gameObject.AddUISprite("bg", "Background", "di", 0, new Vector2(0, 0));
            
            curSelect = 0;
            
            UI2DSprite titleBg = gameObject.AddUISprite("titleBg", "BatteryAndRole", "banner_bg", 0, new Vector2(0, 324));

            // The highlight starts at the heroes position to match curSelect = 0.
            titleSelect = titleBg.gameObject.AddUISprite("titleSelect", "BatteryAndRole", "banner_selected", 0, heroesSelectPosition);

            // The hotspots have no sprite, so they draw nothing; their width and height are set by
            // hand to give them a 160x54 touch area.
            heroesSelect = titleBg.gameObject.AddUISprite("heroesSelect", (Sprite)null, 0, heroesSelectPosition)
                .AddPressReleaseTrigger(new EventDelegate(OnHeroesPress),new EventDelegate(OnHeroesRelease));
            heroesSelect.GetComponent<UIWidget>().width = 160;
            heroesSelect.GetComponent<UIWidget>().height = 54;

            turretsSelect = titleBg.gameObject.AddUISprite("turretsSelect", (Sprite)null, 0, turretsSelectPosition)
                .AddPressReleaseTrigger(new EventDelegate(OnTurretsPress), new EventDelegate(OnTurretsRelease));
            turretsSelect.GetComponent<UIWidget>().width = 160;
            turretsSelect.GetComponent<UIWidget>().height = 54;
            
            scenesSelect = titleBg.gameObject.AddUISprite("scenesSelect", (Sprite)null, 0, scenesSelectPosition)
                .AddPressReleaseTrigger(new EventDelegate(OnScenesPress), new EventDelegate(OnScenesRelease));
            scenesSelect.GetComponent<UIWidget>().width = 160;
            scenesSelect.GetComponent<UIWidget>().height = 54;

            UI2DSprite titleBg1 = titleBg.gameObject.AddUISprite("titleBgFront", "BatteryAndRole", "banner", 0, new Vector2(0, 0), true);
            
         
            // Loaded once and handed to every row in all three lists.
            coinSprite= Res.SpriteGet("BatteryAndRole", "coin");
            unlockBtnSprite= Res.SpriteGet("BatteryAndRole", "unlock_btn");
            selectSprite= Res.SpriteGet("settingscreen", "btn_chose_on");
            unSelectSprite= Res.SpriteGet("settingscreen", "btn_chose");
            
            roleEleList=new List<RoleEle>();
            roleListGo = bg.gameObject.AddGo("rolePanel");
            roleListGo.transform.localPosition=new Vector3(0,-56,0);
            // The scroll panel is two depths above the popup panel, so its rows draw over the
            // background.
            UIPanel roleItemPanel = roleListGo.AddScrollView(new Vector2(480, 690), Panel.depth + 2);
            roleItemTopPosition=new Vector3(0,245,0);
            roleItemHeight=180;
            for (int i = 0; i < RoleBatteryData.Instance.RoleUnlocked.Count; i++)
            {
                UnlockedState role = RoleBatteryData.Instance.RoleUnlocked[i];
                // Enum.Parse throws ArgumentException if a saved name is not a RoleType member;
                // the config dictionaries indexed below throw KeyNotFoundException if the type has
                // no entry.
                RoleType roleType = (RoleType)Enum.Parse(typeof(RoleType), role.Name);

                RoleEle roleEle = roleItemPanel.gameObject.AddGo("Item").AddComponent<RoleEle>();
                roleEle.CurRoleType = roleType;
                roleEle.IsUnlocked = role.IsUnlocked;
                roleEle.CurPrice = RoleBatteryConfig.RoleTakePrice[roleType];
                roleEle.IAP = RoleBatteryConfig.RoleIAP[roleType];
                roleEle.IAPMS = RoleBatteryConfig.RoleIAPMS[roleType];
                // IsMoney is true exactly when a non-empty IAP id is configured for this role.
                if (string.IsNullOrEmpty(roleEle.IAP))
                {
                    roleEle.IsMoney=false;
                }
                else
                {
                    roleEle.IsMoney=true;
                }
                roleEle.coinSprite = coinSprite;
                roleEle.unlockBtnSprite = unlockBtnSprite;
                roleEle.SelectSprite = selectSprite;
                roleEle.UnSelectSprite = unSelectSprite;
                // Lets the row that gets selected make every role row redraw, so the previous
                // selection is cleared.
                roleEle.SelectAction = RoleSelectRefresh;
                // The sprite key is "role_" plus the lower-case type name; the words key is the
                // same text in upper case.
                roleEle.Initialize(Res.SpriteGet("BatteryAndRole", "role_" + roleType.ToString().ToLower()),
                    Res.WordsGet("words_1", ("role_" + roleType).ToUpper()));

                // With top y = 245 and height 180, rows land at y = 245, 65, -115 and so on.
                roleEle.transform.localPosition = roleItemTopPosition - new Vector3(0, roleItemHeight, 0) * i;
                roleEle.SelectRefresh();

                roleEleList.Add(roleEle);
            }
            GameObject roleItemBottomGo = roleItemPanel.gameObject.AddGo("ItemBottomGo");
            // Places a spacer below the last role row at top minus (count * 180 - 48); with 3
            // roles that is y = 245 - 492 = -247.
            roleItemBottomGo.transform.localPosition=roleItemTopPosition - new Vector3(0, RoleBatteryData.Instance.RoleUnlocked.Count* roleItemHeight- 48.0f, 0);
            GameObject itemHeightGo = roleItemBottomGo.gameObject.AddGo("Item");
            UI2DSprite itemHightSprite = itemHeightGo.AddUISprite("UISprite", (Sprite)null, 2, new Vector2(0, 0));
            itemHightSprite.GetComponent<UIWidget>().width = 480;
            itemHightSprite.GetComponent<UIWidget>().height = 80;
            // The invisible 480x80 spacer gets a drag collider, so dragging on it scrolls the view
            // and the list scrolls past the last row.
            itemHightSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider();

            batteryEleList=new List<BatteryEle>();
            batteryListGo = bg.gameObject.AddGo("batteryPanel");
            batteryListGo.transform.localPosition=new Vector3(0,-20,0);
            UIPanel batteryItemPanel = batteryListGo.AddScrollView(new Vector2(480, 600), Panel.depth + 2);

            batteryItemTopPosition=new Vector3(0,240,0);
            batteryItemHeight=120f;
            for (int i = 0; i < RoleBatteryData.Instance.BatteryUnlocked.Count; i++)
            {
                UnlockedState battery = RoleBatteryData.Instance.BatteryUnlocked[i];
                BatteryType batteryType = (BatteryType)Enum.Parse(typeof(BatteryType), battery.Name);

                BatteryEle batteryEle = batteryItemPanel.gameObject.AddGo("Item").AddComponent<BatteryEle>();
                batteryEle.CurBatteryType = batteryType;
                batteryEle.IsUnlocked = battery.IsUnlocked;
                batteryEle.CurPrice = RoleBatteryConfig.BatteryTakePrice[batteryType];
                batteryEle.coinSprite = coinSprite;
                batteryEle.unlockBtnSprite = unlockBtnSprite;
                batteryEle.SelectSprite = selectSprite;
                batteryEle.UnSelectSprite = unSelectSprite;
                batteryEle.SelectAction = BatterySelectRefresh;
                batteryEle.Initialize(Res.SpriteGet("BatteryAndRole", "battery_" + batteryType.ToString().ToLower()),
                    Res.WordsGet("words_1", (batteryType.ToString().Replace("bt","BATTERY_") + "_DESC").ToUpper()));

                // Battery rows are 120 apart from y = 240: 240, 120, 0 and so on.
                batteryEle.transform.localPosition = batteryItemTopPosition - new Vector3(0, batteryItemHeight, 0) * i;
                batteryEle.SelectRefresh();

                batteryEleList.Add(batteryEle);
            }
            
            sceneEleList=new List<SceneEle>();
            sceneListGo = bg.gameObject.AddGo("scenePanel");
            sceneListGo.transform.localPosition=new Vector3(0,-20,0);
            UIPanel sceneItemPanel = sceneListGo.AddScrollView(new Vector2(480, 600), Panel.depth + 2);

            sceneItemTopPosition=new Vector3(0,200,0);
            sceneItemHeight=180f;
            for (int i = 0; i < RoleBatteryData.Instance.SceneUnlocked.Count; i++)
            {
                UnlockedState scene = RoleBatteryData.Instance.SceneUnlocked[i];
                SceneType sceneType = (SceneType)Enum.Parse(typeof(SceneType), scene.Name);

                SceneEle sceneEle = sceneItemPanel.gameObject.AddGo("Item").AddComponent<SceneEle>();
                sceneEle.CurSceneType = sceneType;
                sceneEle.IsUnlocked = scene.IsUnlocked;
                sceneEle.CurPrice = RoleBatteryConfig.SceneTakePrice[sceneType];
                sceneEle.coinSprite = coinSprite;
                sceneEle.unlockBtnSprite = unlockBtnSprite;
                sceneEle.SelectSprite = selectSprite;
                sceneEle.UnSelectSprite = unSelectSprite;
                sceneEle.SelectAction = SceneSelectRefresh;
                // Only the Valentine scene gets the coming-soon text; every other scene is given
                // an empty string.
                string comingWord = string.Empty;
                if (sceneType == SceneType.Valentine)
                {
                    comingWord = Res.WordsGet("words_1", "COMING_SOON");
                }
                sceneEle.Initialize(Res.SpriteGet("BatteryAndRole", "scene_" + sceneType.ToString().ToLower()),comingWord);

                // Scene rows are 180 apart from y = 200: 200, 20, -160 and so on.
                sceneEle.transform.localPosition = sceneItemTopPosition - new Vector3(0, sceneItemHeight, 0) * i;
                sceneEle.SelectRefresh();

                sceneEleList.Add(sceneEle);
            }

            // Applies the initial tab: the role list is shown and the highlight tweens to the
            // heroes x.
            SelectRefresh();
        }
        
        /// <summary>
        /// The tab switches on press, not on release. Pressing the current tab returns early, so
        /// the tween and the list toggling do not run again.
        /// </summary>
        void OnHeroesPress()
        {
            if (curSelect == 0)
            {
                return;
            }
            curSelect = 0;
            SelectRefresh();
        }
        
        void OnHeroesRelease()
        {

        }
        
        void OnTurretsPress()
        {
            if (curSelect == 1)
            {
                return;
            }
            curSelect = 1;
            SelectRefresh();
        }
        
        void OnTurretsRelease()
        {
            
        }
        
        void OnScenesPress()
        {
            if (curSelect == 2)
            {
                return;
            }
            curSelect = 2;
            SelectRefresh();
        }
        
        void OnScenesRelease()
        {
            
        }
        /// <summary>
        /// Tweens the highlight's local x over 0.2 seconds and activates exactly one of the three
        /// list roots.
        /// </summary>
        void SelectRefresh()
        {
            switch (curSelect)
            {
                case 0:
                    titleSelect.transform.DOLocalMoveX(heroesSelectPosition.x, 0.2f);
                    roleListGo.gameObject.SetActive(true);
                    batteryListGo.gameObject.SetActive(false);
                    sceneListGo.gameObject.SetActive(false);
                    break;
                case 1:
                    titleSelect.transform.DOLocalMoveX(turretsSelectPosition.x, 0.2f);
                    roleListGo.gameObject.SetActive(false);
                    batteryListGo.gameObject.SetActive(true);
                    sceneListGo.gameObject.SetActive(false);
                    break;
                case 2:
                    titleSelect.transform.DOLocalMoveX(scenesSelectPosition.x, 0.2f);
                    roleListGo.gameObject.SetActive(false);
                    batteryListGo.gameObject.SetActive(false);
                    sceneListGo.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Runs as each role row's SelectAction and calls SelectRefresh on every role row in list
        /// order.
        /// </summary>
        void RoleSelectRefresh()
        {
            for (int i = 0; i < roleEleList.Count; i++)
            {
                RoleEle roleEle = roleEleList[i];
                roleEle.SelectRefresh();
            }
        }
        /// <summary>
        /// Calls UnlockAction on each role row in list order.
        /// </summary>
        void RoleUnlockRefresh()
        {
            for (int i = 0; i < roleEleList.Count; i++)
            {
                RoleEle roleEle = roleEleList[i];
                roleEle.UnlockAction();
            }
        }

        /// <summary>
        /// Runs as each battery row's SelectAction and calls SelectRefresh on every battery row.
        /// </summary>
        void BatterySelectRefresh()
        {
            for (int i = 0; i < batteryEleList.Count; i++)
            {
                BatteryEle batteryEle = batteryEleList[i];
                batteryEle.SelectRefresh();
            }
        }
        /// <summary>
        /// Calls UnlockAction on each battery row in list order.
        /// </summary>
        void BatteryUnlockRefresh()
        {
            for (int i = 0; i < batteryEleList.Count; i++)
            {
                BatteryEle batteryEle = batteryEleList[i];
                batteryEle.UnlockAction();
            }
        }

        /// <summary>
        /// Runs as each scene row's SelectAction and calls SelectRefresh on every scene row.
        /// </summary>
        void SceneSelectRefresh()
        {
            for (int i = 0; i < sceneEleList.Count; i++)
            {
                SceneEle sceneEle = sceneEleList[i];
                sceneEle.SelectRefresh();
            }
        }
        /// <summary>
        /// Calls UnlockAction on each scene row in list order.
        /// </summary>
        void SceneUnlockRefresh()
        {
            for (int i = 0; i < sceneEleList.Count; i++)
            {
                SceneEle sceneEle = sceneEleList[i];
                sceneEle.UnlockAction();
            }
        }


        public void Intail()
        {
           
        }
        
        public override void Show(bool autoClose = true)
        {
            base.Show(autoClose);
            
        }

        /// <summary>
        /// After base.Close, the popup is hidden, the static reference is cleared and the
        /// GameObject is destroyed. The next Instance access builds a fresh popup. Once _instance
        /// is null, a later Close runs only base.Close.
        /// </summary>
        public override void Close()
        {
            base.Close();
            if (_instance != null)
            {
                _instance.gameObject.SetActive(false);
                _instance = null;
                GameObject.Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// Closing here also destroys the popup, through Close.
        /// </summary>
        void OnBackRelease(GameObject go)
        {
            Close();
        }

        protected override void Update()
        {
            base.Update();
        }
        
    }
}
