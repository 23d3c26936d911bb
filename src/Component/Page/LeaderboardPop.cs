/*
 * Builds and drives a leaderboard popup with two tabs, friends and global, each a scroll panel of
 * score rows. The Instance getter creates the popup once under the first UI root and calls
 * Initialize, which lays out the widgets and subscribes to the Social score-loaded and logon
 * events. Show picks a tab. The tab handlers check the network and the login, then request scores.
 * The ScoreLoaded callback routes the returned list by rank type into one of two update methods.
 * Those methods reuse rows by index, add any missing rows, hide the extras and move the trailing
 * invite button or blank strip below the last row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Util;

using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public class LeaderboardPop : Pop
    {
        /// <summary>
        /// Set on the first read of Instance; every later read returns this same object, so
        /// Initialize and the event subscriptions run only once.
        /// </summary>
        private static LeaderboardPop _instance;
#region Modules
        // Bg
        private UI2DSprite bgMask;

        private UI2DSprite titleBg;

        // Friends or global
        private int curSelect = 0;
        private UI2DSprite itemTitleBg;

        private UnityEngine.Sprite friendSprite;
        private UnityEngine.Sprite friendSprite_on;
        private ButtonEle friendButtonEle;

        private UnityEngine.Sprite globalSprite;
        private UnityEngine.Sprite globalSprite_on;
        private ButtonEle globalButtonEle;

        // Friends or invite
        private UnityEngine.GameObject _friendItemsPanelGo;

        /// <summary>
        /// Scroll panel that clips and holds the friend rows, the invite button and the blank
        /// strip.
        /// </summary>
        private UIPanel _friendItemsPanel;

        /// <summary>
        /// Local offset of the whole friend panel inside the popup, placing it below the tab bar.
        /// </summary>
        private Vector2 _friendItemPosition = new Vector2(0, -61);

        /// <summary>
        /// Clip size handed to AddScrollView: 480 wide and 680 tall.
        /// </summary>
        private Vector2 _friendItemSize = new Vector2(480, 680);

        /// <summary>
        /// Local position of row 0 inside the panel; each later row is offset from here.
        /// </summary>
        private Vector2 _friendItemStartPosition = new Vector2(0, 300);

        /// <summary>
        /// Step added per row index. Row i sits at 300 - 74 * i, so row 3 is at y = 78.
        /// </summary>
        private Vector2 _friendItemLineHeight = new Vector2(0, -74);

        /// <summary>
        /// Row cache indexed by rank position. Rows are added when a longer list arrives and are
        /// only hidden, never removed.
        /// </summary>
        private List<LeaderboardEle> _friendItemList = new List<LeaderboardEle>();

        private ButtonEle _friendInviteButtonEle;

        /// <summary>
        /// Blank strip placed below the invite button after each friends update.
        /// </summary>
        private UnityEngine.GameObject _friendNullGo;

        // Players
        private UnityEngine.GameObject _globalItemsPanelGo;

        /// <summary>
        /// Global counterpart of the friend panel, with the same size, offset and row spacing, but
        /// with no invite button.
        /// </summary>
        private UIPanel _globalItemsPanel;

        private Vector2 _globalItemPosition = new Vector2(0, -61);

        private Vector2 _globalItemSize = new Vector2(480, 680);

        private Vector2 _globalItemStartPosition = new Vector2(0, 300);

        private Vector2 _globalItemLineHeight = new Vector2(0, -74);

        private List<LeaderboardEle> _globalItemList = new List<LeaderboardEle>();

        private UnityEngine.GameObject _globalNullGo;
#endregion

        #region Loading
        /// <summary>
        /// Separate panel for the loading spinner, drawn above both list panels.
        /// </summary>
        private UnityEngine.GameObject loadingGo;
        
        private UIPanel loadingPanel;

        private LoadingEle loadingEle;
        #endregion

        #region Instance
        public static LeaderboardPop Instance
        {
            get
            {
                // Later reads skip creation and return the existing popup.
                if (_instance != null)
                {
                    return _instance;
                }

                // Parents the popup under the first UIRoot in the list, then builds its widgets
                // before returning it.
                _instance = UIRoot.list[0].gameObject.AddGo("LeaderboardPop", "POP").AddComponent<LeaderboardPop>();
                _instance.Initialize();
                return _instance;
            }
        }
        #endregion

        #region Initial & GameController 
        public override void Initialize()
        {
            base.Initialize();

            // Full-screen mask sized to the root's manual width and height, with a click trigger
            // whose delegate is empty.
            bgMask = gameObject.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0.0f, 0.0f), new Vector4(2.0f, 2.0f, 2.0f, 2.0f), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight));
            bgMask.color = UnityEngine.Color.white;
            bgMask.AddClickTrigger(new EventDelegate());

            // Top pivot, so the 400 y offset below places the title's top edge.
            titleBg = gameObject.AddUISprite("titleBg", "leaderboard", "bg_title", 20);
            titleBg.pivot = UIWidget.Pivot.Top;
            titleBg.transform.localPosition = new UnityEngine.Vector3(0.0f, 400.0f, 0.0f);

            itemTitleBg = gameObject.AddUISprite("itemTitleBg", "TRoot", "white10_10", 0, new Vector2(0.0f, 0.0f), new Vector4(2.0f, 2.0f, 2.0f, 2.0f), new Vector2(UIRoot.list[0].manualWidth, 60.0f));
            itemTitleBg.color = new UnityEngine.Color(106 / 255f, 192 / 255f, 1.0f + 8 / 255.0f);
            itemTitleBg.pivot = UIWidget.Pivot.Top;
            itemTitleBg.transform.localPosition = new UnityEngine.Vector3(0.0f, 338.0f, 0.0f);

            //Friends Part
            friendSprite = Res.SpriteGet("leaderboard", "btn_friends_purple");
            friendSprite_on = Res.SpriteGet("leaderboard", "btn_friends_green");
            // Both tab buttons are children of the blue title bar, so their offsets of -94 and 94
            // are relative to that bar.
            friendButtonEle = itemTitleBg.gameObject.AddGo("friendButtonEle").AddComponent<ButtonEle>();
            friendButtonEle.Initialize(2, new Vector2(0, 0), friendSprite, friendSprite_on, null);
            friendButtonEle.OnRelease += OnFriendItemsRelease;
            friendButtonEle.transform.localPosition = new UnityEngine.Vector3(-94.0f, -30.3f, 0.0f);

            // Global Part
            globalSprite = Res.SpriteGet("leaderboard", "btn_global_purple");
            globalSprite_on = Res.SpriteGet("leaderboard", "btn_global_green");
            globalButtonEle = itemTitleBg.gameObject.AddGo("globalButtonEle").AddComponent<ButtonEle>();
            globalButtonEle.Initialize(2, new Vector2(0, 0), globalSprite, globalSprite_on, null);
            globalButtonEle.OnRelease += OnGlobalItemsRelease;
            globalButtonEle.transform.localPosition = new UnityEngine.Vector3(94.0f, -30.3f, 0.0f);

            // Friends item panel
            _friendItemsPanelGo = gameObject.AddGo("friendItemsPanelGo");

            _friendItemsPanelGo.transform.localPosition = _friendItemPosition;
            // Both list panels use depth and starting render queue 4 above the popup's own panel,
            // so the rows draw over the background.
            _friendItemsPanel = _friendItemsPanelGo.AddScrollView(_friendItemSize, Panel.depth + 4);
            _friendItemsPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            _friendItemsPanel.startingRenderQueue = Panel.startingRenderQueue + 4;
            _friendItemsPanel.depth = Panel.depth + 4;

            // Friends invite button 
            _friendInviteButtonEle = _friendItemsPanel.gameObject.AddGo("friendInviteButtonEle").AddComponent<ButtonEle>();
            // The invite button starts at row 0's position, which is where it stays when no friend
            // scores have arrived.
            _friendInviteButtonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("leaderboard", "btn_addfriends"), null, null, true);
            _friendInviteButtonEle.OnRelease += OnFriendInviteRelease;
            _friendInviteButtonEle.transform.localPosition = _friendItemStartPosition;

            // Null score ele
            _friendNullGo = _friendItemsPanel.gameObject.AddGo("_friendNullGo");
            // Temporary position; UpdateFriendsLeaderboard moves this strip 80 below the invite
            // button.
            _friendNullGo.transform.localPosition = new UnityEngine.Vector3(0, 80, 0);

            UI2DSprite _friendNullSprite = _friendNullGo.AddGo("_friendNullSprite").AddUISprite("UISprite", null, 2); 
            _friendNullSprite.GetComponent<UIWidget>().width = 480;
            _friendNullSprite.GetComponent<UIWidget>().height = 80;
            // The drag component plus its collider lets a drag that starts on the empty strip
            // still scroll the panel.
            _friendNullSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider<UIDragScrollView>();

            // Players item panel
            _globalItemsPanelGo = gameObject.AddGo("_globalItemsPanelGo");

            _globalItemsPanelGo.transform.localPosition = _globalItemPosition;
            _globalItemsPanel = _globalItemsPanelGo.AddScrollView(_globalItemSize, Panel.depth + 4);
            _globalItemsPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            _globalItemsPanel.startingRenderQueue = Panel.startingRenderQueue + 4;
            _globalItemsPanel.depth = Panel.depth + 4;

            // Null score ele
            _globalNullGo = _globalItemsPanel.gameObject.AddGo("_globalNullGo");
            // With no rows yet, the global blank strip sits at the panel origin;
            // UpdateGlobalLeaderboard moves it after the last row.
            _globalNullGo.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);

            UI2DSprite _globalNullSprite = _globalNullGo.AddGo("_globalNullSprite").AddUISprite("UISprite", null, 2);
            _globalNullSprite.GetComponent<UIWidget>().width = 480;
            _globalNullSprite.GetComponent<UIWidget>().height = 80;
            _globalNullSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider<UIDragScrollView>();

            loadingGo = gameObject.AddGo("bgUpGo");
            loadingPanel = loadingGo.AddComponent<UIPanel>();
            loadingPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            loadingPanel.startingRenderQueue = Panel.startingRenderQueue + 20;
            // Depth and render queue are 20 above the popup, which is higher than the list panels
            // at 4, so the spinner draws on top of the rows.
            loadingPanel.depth = Panel.depth + 20;
            loadingEle = loadingGo.AddGo("loadingEle").AddComponent<LoadingEle>();
            loadingEle.Initialize(new Vector3(0, 0, 0));
            loadingEle.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
            // The spinner stays hidden until a tab request finds its list empty.
            loadingEle.IsLoading = false;

            // ScoreLoaded receives results for both tabs. SocialLogon switches to the friends tab
            // once a logon completes.
            Social.ScoreLoaded += ScoreLoaded;
            Social.SocailLogon += this.SocialLogon;
        }

        private void Intial()
        {
            // Opens the friends tab only when logged on and no logon is in progress; otherwise it
            // opens the global tab, which needs no login.
            if (Social.IsSocialLogon && !Social.IsSocialLogging)
            {
                OnFriendItemsRelease(null);
            }
            else
            {
                OnGlobalItemsRelease(null);
            }
        }
        #endregion

        #region Controls
        public override void Show(bool autoClose = true)
        {
            // The banner is hidden before the popup is shown, and Close shows it again.
            AdHub.HideBanner();

            base.Show(autoClose);

            // A tab is picked and its scores are requested on every Show, not only the first.
            Intial();
        }

        public override void Close()
        {
            AdHub.ShowBanner();
            base.Close();
        }
        #endregion

        #region Events
        private void OnBackRelease(UnityEngine.GameObject go)
        {
            Close();
        }

        /// <summary>
        /// curSelect is 1 for friends and 2 for global; any value other than 2, including the
        /// initial 0, shows the friends panel. The selected tab uses its green sprite for both the
        /// normal and the pressed state, while the other tab shows purple and turns green only
        /// while pressed.
        /// </summary>
        private void GlobalFriendSelectRefresh()
        {
            if (curSelect == 2)
            {
                globalButtonEle.Sprite = globalSprite_on;
                globalButtonEle.PressSprite = globalSprite_on;
                _globalItemsPanel.gameObject.SetActive(true);

                friendButtonEle.Sprite = friendSprite;
                friendButtonEle.PressSprite = friendSprite_on;
                _friendItemsPanel.gameObject.SetActive(false);
            }
            else
            {
                globalButtonEle.Sprite = globalSprite;
                globalButtonEle.PressSprite = globalSprite_on;
                _globalItemsPanel.gameObject.SetActive(false);

                friendButtonEle.Sprite = friendSprite_on;
                friendButtonEle.PressSprite = friendSprite_on;
                _friendItemsPanel.gameObject.SetActive(true);
            }
        }

        private void SocialLogon()
        {
            OnFriendItemsRelease(null);
        }

        private void OnFriendItemsRelease(UnityEngine.GameObject go)
        {
            // With no network, it shows the tips popup raised 20 above its current render queue
            // and depth so it covers this popup, and then leaves the tab unchanged.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                TipsPop.Instance.Show(false);
                TipsPop.Instance.titleLabel.text = "Unable to connect :-/";
                TipsPop.Instance.contentLabel.text = "Your device isn't connecting to network.";
                TipsPop.Instance.btnConfirmLabel.text = "Close";
                TipsPop.Instance.Panel.startingRenderQueue += 20;
                TipsPop.Instance.Panel.depth += 20;
                TipsPop.Instance.ConfirmAction = OnBadNetworkConfirm;
                return;
            }
            // Friend scores need a finished social login; without one, it opens the Facebook popup
            // and keeps the current tab.
            if (Social.IsSocialLogon == false || Social.IsSocialLogging == true)
            {
                FacebookPop.Instance.Show(false);
                return;
            }

            // The tab switches before the request, so any cached friend rows are visible while new
            // scores load.
            curSelect = 1;
            GlobalFriendSelectRefresh();
            Social.LoadFriendsScore("endless");
            // The spinner appears only when no friend rows exist yet, so a reload over cached rows
            // shows no spinner.
            if (_friendItemList.Count <= 0)
            {
                loadingEle.IsLoading = true;
            }
        }

        private void OnBadNetworkConfirm()
        {
        }

        private void OnFriendInviteRelease(UnityEngine.GameObject go)
        {
            Social.InviteFriends();
        }

        private void OnGlobalItemsRelease(UnityEngine.GameObject go)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                TipsPop.Instance.Show(false);
                TipsPop.Instance.titleLabel.text = "Unable to connect :-/";
                TipsPop.Instance.contentLabel.text = "Your device isn't connecting to network.";
                TipsPop.Instance.btnConfirmLabel.text = "Close";
                TipsPop.Instance.Panel.startingRenderQueue += 20;
                TipsPop.Instance.Panel.depth += 20;
                TipsPop.Instance.ConfirmAction = OnBadNetworkConfirm;
                return;
            }
            curSelect = 2;
            GlobalFriendSelectRefresh();
            // Requests global scores, whose result comes back later through ScoreLoaded with
            // rankType 2.
            Social.LoadScore(1, 100);
            if (_globalItemList.Count <= 0)
            {
                loadingEle.IsLoading = true;
            }
        }

        private void ScoreLoaded(int rankType, List<ScoreData> scoreList)
        {
            // The spinner is cleared before the empty check, so an empty result still stops the
            // loading state while leaving any previous rows as they are.
            loadingEle.IsLoading = false;

            if (scoreList.Count == 0)
            {
                return;
            }
            // The sort uses ScoreData's own default comparison, and rank numbers are then assigned
            // from this order.
            scoreList.Sort();
            // Rank type 1 is friends and 2 is global, matching the curSelect values; other values
            // update nothing.
            switch (rankType)
            {

                case 1:
                    UpdateFriendsLeaderboard(scoreList);
                    break;
                case 2:
                    UpdateGlobalLeaderboard(scoreList);
                    break;
            }
        }

        private void UpdateGlobalLeaderboard(List<ScoreData> scoreList)
        {
            if (scoreList.Count == 0)
            {
                return;
            }
            _globalItemsPanel.Refresh();
            scoreList.Sort();
            for (int i = 0; i < scoreList.Count; ++i)
            {                
                // Ranks are 1-based positions in the sorted list and overwrite any rank the list
                // already carried.
                scoreList[i].rank = i + 1;

                // Rows are reused by index and only new ones are created. A shorter list than last
                // time hides the extra old rows below the new ones.
                if (i < _globalItemList.Count)
                {
                    _globalItemList[i].gameObject.SetActive(true);
                    _globalItemList[i].UpdateScore(scoreList[i]);
                }
                else
                {
                    LeaderboardEle Ele = _globalItemsPanel.gameObject.AddGo(scoreList[i].rank.ToString(CultureInfo.InvariantCulture)).AddComponent<LeaderboardEle>();
                    // A new row sits at start + step * i; with i = 4, that is 300 - 296 = y 4.
                    Ele.transform.localPosition = _globalItemStartPosition + _globalItemLineHeight * i;
                    Ele.Initialize(scoreList[i]);
                    _globalItemList.Add(Ele);
                }
            }

            // Hides the rows beyond the new count. For example, 3 scores after 5 leave rows 3 and
            // 4 inactive.
            for (int i = scoreList.Count; i < _globalItemList.Count; ++i)
            {
                _globalItemList[i].gameObject.SetActive(false);
            }

            // Places the blank strip one step below the last row: 5 scores put it at 300 - 370 = y
            // -70.
            _globalNullGo.transform.localPosition = _globalItemStartPosition + _globalItemLineHeight * scoreList.Count;
        }

        private void UpdateFriendsLeaderboard(List<ScoreData> scoreList)
        {
            _friendItemsPanel.Refresh();

            // Uses the same reuse, add and hide pattern as the global update, but relies on
            // ScoreLoaded's sort and has no empty check of its own.
            for (int i = 0; i < scoreList.Count; ++i)
            {
                scoreList[i].rank = i + 1;
                if (i < _friendItemList.Count)
                {
                    _friendItemList[i].gameObject.SetActive(true);
                    _friendItemList[i].UpdateScore(scoreList[i]);
                }
                else
                {
                    LeaderboardEle Ele = _friendItemsPanel.gameObject.AddGo(scoreList[i].rank.ToString(CultureInfo.InvariantCulture)).AddComponent<LeaderboardEle>();
                    Ele.transform.localPosition = _friendItemStartPosition + _friendItemLineHeight * i;
                    Ele.Initialize(scoreList[i]);
                    _friendItemList.Add(Ele);
                }
            }

            for (int i = scoreList.Count; i < _friendItemList.Count; ++i)
            {
                _friendItemList[i].gameObject.SetActive(false);
            }

            // The invite button takes the slot after the last friend row: 2 friends put it at 300
            // - 148 = y 152. The blank strip then sits 80 lower, at y 72.
            _friendInviteButtonEle.transform.localPosition = _friendItemStartPosition + _friendItemLineHeight * scoreList.Count;
            _friendNullGo.transform.localPosition = _friendInviteButtonEle.transform.localPosition - new Vector3(0, 80, 0);
        }
        #endregion


        /// <summary>
        /// Only forwards to the base popup's per-frame update.
        /// </summary>
        protected override void Update()
        {
            base.Update();
        }
    }
}
