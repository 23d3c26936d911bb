/*
 * Builds and runs the results screen shown after an endless-mode run. The singleton is created on
 * first access and lays out its widgets once. Every Show(true) then refreshes them from PlayerData
 * through IntialShow. IntialShow reads the score, the bonus score and the new-record flag, and
 * pays coins only on a new record. It reports those coins to missions, achievements and the
 * tracker, animates the record badge and saves. The buttons hand control to the home page, the
 * replay setup page, the role popup or the leaderboard flow.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Page
{
    public class GameOverPage : PageBase
    {
        /// <summary>
        /// Chosen in IntialShow: position_1 is used when no coins are paid and the reward row is
        /// hidden. Position_2 lowers the buttons and name by 51 units to make room for that row.
        /// </summary>
        Vector3 downContainerPosition_1 = new Vector3(0, 11);
        Vector3 downContainerPosition_2 = new Vector3(0, -40);

        /// <summary>
        /// The first Instance access creates the page and calls Initialize on it straight away, so
        /// every widget exists before any Show call touches it.
        /// </summary>
        private static GameOverPage _instance;
        public static GameOverPage Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Requires UIRoot.list to hold at least one root; the page is attached under
                    // the first one.
                    _instance = UIRoot.list[0].gameObject.AddGo("GameOverPage", "UI").AddComponent<GameOverPage>();
                    _instance.Initialize();
                }

                return _instance;
            }
        }

        GameObject upContainer;
        UILabel coinLabel;

        NumberEle scoreNumberEle;
        GameObject scoreUpGameObject;
        UILabel highscoreLabel;

        UI2DSprite addcoinSprite;
        NumberEle addcoinNumberEle;

        GameObject downContainer;
        UILabel nameLabel;

        ButtonEle btnMenu;
        ButtonEle btnReplay;
        ButtonEle btnRole;
        ButtonEle btnHighScore;

        /// <summary>
        /// Set in IntialShow when a record is shown and not cleared anywhere in this class. After
        /// one record it stays true, and OnHighScoreRelease keeps checking the Facebook tip branch.
        /// </summary>
        bool isNewRecord;
        GameObject newRecordGo;

        /// <summary>
        /// Creates the widget tree once. Widgets placed under upContainer or downContainer use
        /// coordinates local to that container, so moving a container moves its whole group. The
        /// texts set here are only starting values; IntialShow overwrites them on each display.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            var bg = gameObject.AddUISprite("bg", "Background", "di", 0);


            upContainer = gameObject.AddGo("upContainer");
            upContainer.transform.localPosition = new Vector3(0, 186);
            var gameoverbg = upContainer.gameObject.AddUISprite("gameoverbg", "gameover", "endless", 1, new Vector3(), true);
            gameoverbg.pivot = UIWidget.Pivot.Top;
            gameoverbg.transform.localPosition = new Vector3(0, 170);

            coinLabel = upContainer.gameObject.AddTTLabel("coinLabel", Res.Arial, 28, new Vector2(0, 0), 100);
            coinLabel.color = new Color(255f / 255f, 230f / 255f, 0f / 255f);//FFE600
            coinLabel.fontStyle = FontStyle.Bold;
            coinLabel.effectStyle = UILabel.Effect.Shadow;
            coinLabel.pivot = UIWidget.Pivot.Center;
            coinLabel.transform.localPosition = new Vector3(19, -2);
            coinLabel.text = PlayerData.Instance.Coins.ToString();


            scoreNumberEle = upContainer.gameObject.AddGo("scoreNumberEle").AddComponent<NumberEle>();
            scoreNumberEle.Initialize();
            scoreNumberEle.transform.localPosition = new Vector3(-20, -74);
            scoreNumberEle.numberLabel.trueTypeFont = Res.Arial;
            scoreNumberEle.numberLabel.fontSize = 30;
            scoreNumberEle.numberLabel.color = Color.white;
            scoreNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            scoreNumberEle.numberLabel.effectColor = new Color(69f / 255f, 164f / 255f, 215f / 255f);//45A4D7
            scoreNumberEle.numberLabel.effectStyle = UILabel.Effect.Outline8;
            scoreNumberEle.numberLabel.pivot = UIWidget.Pivot.Left;
            scoreNumberEle.numberLabel.transform.localPosition = new Vector3();
            scoreNumberEle.SetNumber(0);


            highscoreLabel = upContainer.gameObject.AddTTLabel("highscoreLabel", Res.Arial, 26, new Vector2(0, 0), 100);
            highscoreLabel.color = new Color(255f / 255f, 230f / 255f, 0f / 255f);//FFE600
            highscoreLabel.fontStyle = FontStyle.Bold;
            highscoreLabel.effectColor = new Color(0, 0, 0, 0.192f);
            highscoreLabel.effectStyle = UILabel.Effect.Outline8;
            highscoreLabel.pivot = UIWidget.Pivot.Left;
            highscoreLabel.transform.localPosition = new Vector3(-20, -141);
            highscoreLabel.text = PlayerData.Instance.HighScore.ToString();


            addcoinSprite = upContainer.gameObject.AddUISprite("addcoinSprite", "gameover", "endless_rewards", 1, new Vector3(0, -209), true);


            // The reward counter starts hidden at zero; IntialShow switches it and addcoinSprite
            // on or off depending on the coins paid.
            addcoinNumberEle = upContainer.gameObject.AddGo("addcoinNumberEle").AddComponent<NumberEle>();
            addcoinNumberEle.Initialize();
            addcoinNumberEle.transform.localPosition = new Vector3(36, -213);
            addcoinNumberEle.numberLabel.trueTypeFont = Res.Arial;
            addcoinNumberEle.numberLabel.fontSize = 30;
            addcoinNumberEle.numberLabel.color = new Color(255f / 255f, 230f / 255f, 0f / 255f);//FFE600
            addcoinNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            addcoinNumberEle.numberLabel.effectColor = new Color(0, 0, 0, 0.192f);
            addcoinNumberEle.numberLabel.effectStyle = UILabel.Effect.Outline8;
            addcoinNumberEle.numberLabel.pivot = UIWidget.Pivot.Left;
            addcoinNumberEle.numberLabel.transform.localPosition = new Vector3();
            addcoinNumberEle.SetNumber(0);
            addcoinNumberEle.gameObject.SetActive(false);
            addcoinNumberEle.DelaySet = 0.02f;

            downContainer = gameObject.AddGo("downContainer");
            downContainer.transform.localPosition = new Vector3(0, 0);

            // An empty name is replaced with "Player" and written back to PlayerData, so the name
            // label is never blank.
            if (string.IsNullOrEmpty(PlayerData.Instance.Name))
            {
                PlayerData.Instance.Name = "Player";
            }
            var gameovername = downContainer.gameObject.AddUISprite("gameovername", "gameover", "endless_name", 1, new Vector3(0, -33), true);
            nameLabel = gameovername.gameObject.AddTTLabel("inNameGo", Res.Arial, 24, new Vector2(0, 0), 100);
            nameLabel.fontStyle = FontStyle.Bold;
            nameLabel.color = new Color(0f / 255f, 140f / 255f, 255f / 255f); //008CFF
            nameLabel.width = 140;
            nameLabel.height = 40;
            nameLabel.alignment = NGUIText.Alignment.Center;
            nameLabel.transform.localPosition = new Vector3(55, -2);
            nameLabel.text = PlayerData.Instance.Name;
            GameObject btnName = nameLabel.gameObject;

            btnMenu = downContainer.gameObject.AddGo("btnMenu").AddComponent<ButtonEle>();
            btnMenu.Initialize(2, new Vector2(-120, -110), Res.SpriteGet("gameover", "btn_menu"));
            btnMenu.OnRelease += OnMenuBackRelease;

            btnReplay = downContainer.gameObject.AddGo("btnReplay").AddComponent<ButtonEle>();
            btnReplay.Initialize(2, new Vector2(120, -110), Res.SpriteGet("gameover", "btn_replay"));
            btnReplay.OnRelease += OnReplayRelease;

            btnRole = downContainer.gameObject.AddGo("btnRole").AddComponent<ButtonEle>();
            btnRole.Initialize(2, new Vector2(-120, -240), Res.SpriteGet("Protack", "btn_changerole"));
            btnRole.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            btnRole.OnRelease += OnRoleRelease;

            // The "New" marker on the role button is switched on unconditionally here and is not
            // changed anywhere else in this class.
            NewEle tarNewEle = btnRole.gameObject.AddGo("New").AddComponent<NewEle>();
            tarNewEle.Initialize(new Vector3(22, 20));
            tarNewEle.IsNew = true;
            tarNewEle.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1);
            tarNewEle.gameObject.transform.localPosition = new Vector3(17, 0, 0);

            btnHighScore = downContainer.gameObject.AddGo("btnHighScore").AddComponent<ButtonEle>();
            btnHighScore.Initialize(2, new Vector2(120, -240), Res.SpriteGet("gameover", "btn_scoreloop"));
            btnHighScore.OnRelease += OnHighScoreRelease;


            // The badge is parented to the page rather than to a container, so moving
            // downContainer never shifts it. Its 0.9 scale is overwritten by the pop-in tween when
            // a record is shown.
            var newRecord = gameObject.AddUISprite("newRecordGo", "gameover", "newrecord", 10, new Vector3(), true);
            newRecordGo = newRecord.gameObject;
            newRecordGo.transform.localScale = new Vector3(0.9f, 0.9f);
            newRecordGo.transform.localPosition = new Vector3(152, 208);
        }

        /// <summary>
        /// Must run after Initialize, since it touches every widget field. The order of steps
        /// matters: the coin label is filled before the reward is added, and IsNewRecord is read
        /// several times before being cleared at the end.
        /// </summary>
        public void IntialShow()
        {
			#region Score
			coinLabel.text = PlayerData.Instance.Coins.ToString ();

			scoreNumberEle.SetNumber (PlayerData.Instance.Score);
			highscoreLabel.text = PlayerData.Instance.HighScore.ToString ();

			nameLabel.text = PlayerData.Instance.Name;

			// A bonus popup from an earlier display is only hidden, not destroyed; a new one is
			// created each time the bonus is positive.
			if (scoreUpGameObject != null) {
				scoreUpGameObject.SetActive (false);
			}
			if (PlayerData.Instance.BonusScore > 0) {
				// The label is set to Score, and tarNumber holds the total. For example, Score
				// 12000 with BonusScore 3000 gives 12000 shown and a target of 15000.
				scoreNumberEle.tarNumber = PlayerData.Instance.Score + PlayerData.Instance.BonusScore;

				var scoreUpEle = gameObject.AddGo ("BonusScore").AddComponent<ScoreUpEle>();
				scoreUpEle.Initialize_BonusScore ("+" + PlayerData.Instance.BonusScore, scoreNumberEle.transform.position, 0);
				// Places the "+bonus" text 140 units to the right of the score number's position.
				scoreUpEle.transform.localPosition += new Vector3 (140, 0);
				scoreUpGameObject = scoreUpEle.gameObject;
			}

			int addCoins = 0;
			// Coins are paid only on a new record, as an integer division of the total score: by
			// 10000 normally, or by 5000 with DOUBLE_COINS. A total of 15000 pays 1 coin, or 3
			// with the privilege. A total below the divisor pays 0, which hides the reward row.
			if (PlayerData.Instance.IsNewRecord)
				addCoins = (PlayerData.Instance.Score + PlayerData.Instance.BonusScore) / (PrivilegeMgr.Instance.Has (Privileat.DOUBLE_COINS) ? 5000 : 10000);
			
			if (addCoins <= 0)
            {
                addcoinSprite.gameObject.SetActive(false);

                addcoinNumberEle.gameObject.SetActive(false);

                downContainer.transform.localPosition = downContainerPosition_1;
            }
            else
            {
                //任务
                MissionMgr.Instance.OnActiveEvent(Mission.EventIamond, addCoins);
                // Three mission events each receive the same coin amount.
                MissionMgr.Instance.OnActiveEvent(Mission.EventCoin, addCoins);
                MissionMgr.Instance.OnActiveEvent(Mission.EventEndlessCoin, addCoins);

                //成就
                var achi = AchievementMgr.Instance.GetAchievement(AchievementType.TOTAL_COINS);
                achi.IncrementProgress(addCoins);

                var achi_my = AchievementMgr.Instance.GetAchievement(AchievementType.MY_COINS);
                achi_my.IncrementProgress(addCoins);



                // Added after missions and achievements and before the tracker call, which is
                // passed the new balance. coinLabel was filled before this addition, so it shows
                // the balance before the reward.
                PlayerData.Instance.Coins += addCoins;

                AeTracker.GetCurrency(StoreData.COIN_CURRENCY.Name, addCoins, PlayerData.Instance.Coins, "EndlessGameoverCoins");

                addcoinSprite.gameObject.SetActive(true);
                addcoinNumberEle.gameObject.SetActive(true);
                // The counter is reset to zero and given addCoins as its target.
                addcoinNumberEle.SetNumber(0);
                addcoinNumberEle.tarNumber = addCoins;
                downContainer.transform.localPosition = downContainerPosition_2;
            }

            if (!PlayerData.Instance.IsNewRecord)
            {
                newRecordGo.SetActive(false);
            }
            else
            {
                isNewRecord = true;
                newRecordGo.SetActive(true);
                // The badge starts at scale 0 and grows to 1.2 over 0.6 s after a 0.2 s delay. It
                // then settles to 1 over 0.1 s from 0.8 s, which is the moment the first tween
                // ends (0.2 + 0.6).
                newRecordGo.transform.localScale = new Vector3(0, 0, 1);
                newRecordGo.transform.DOScale(1.2f, 0.6f).SetDelay(0.2f);
                newRecordGo.transform.DOScale(1f, 0.1f).SetDelay(0.8f);
				List<Sprite> spirtes = new List<Sprite>();
				spirtes.Add(Res.SpriteGet("TRoot", "time_star"));
				var tarParticleEleContainer = gameObject.AddGo("ParticleEleContainer").AddComponent<ParticleEleContainer>();
				// The particle container takes the badge's world position, so the effect appears
				// on the badge.
				tarParticleEleContainer.gameObject.transform.position = newRecordGo.transform.position;
				tarParticleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas[ParticleEleContainerName.NewRecord], spirtes);
				tarParticleEleContainer.AddParticles(new Vector3(), true);

                // The cloud upload and the score submission happen only when a new record was set.
                CloudData.Instance.UpAllLocal();

                Social.SubmitScore(PlayerData.Instance.HighScore);
                // The rate popup needs a high score above 150000, the screen not skipped and not
                // already rated. At least one minute must also have passed since
                // LastRateScreenShowTime.
                if (PlayerData.Instance.HighScore > 150000
                    && !CommonSetting.Instance.IsRateScreenSkip
                    && !CommonSetting.Instance.IsRated)
                {
                    if (DateTime.Now.Subtract(CommonSetting.Instance.LastRateScreenShowTime).TotalMinutes >= 1)
                    {
                        RatePop.Instance.Show(true);
                    }
                }
            }

            // The record case plays "endlessover" and the other case plays "level_failed"; each
            // plays only when sound is enabled.
            if (!PlayerData.Instance.IsNewRecord)
            {
                if (CommonSetting.Instance.IsSound)
                    AudioSource.PlayClipAtPoint(Res.AudioClips["level_failed"], gameObject.transform.position);
            }
            else
            {
                if (CommonSetting.Instance.IsSound)
                    AudioSource.PlayClipAtPoint(Res.AudioClips["endlessover"], gameObject.transform.position);
            }
			#endregion 
			// Clearing the flag means the next display, without a fresh record, pays no coins and
			// shows no badge. DataSave then stores the updated coins, name and flag.
			PlayerData.Instance.IsNewRecord = false;
            GameRoot.Instance.DataSave();
        }

        /// <summary>
        /// Refreshes the contents only when the page is being displayed, and only after base.Show
        /// has run; hiding goes through base.Show alone.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly)
            {
                IntialShow();
            }
        }

        public void NameChange()
        {
        }
        public void NameInput()
        {
        }

        void OnMenuBackRelease(GameObject go)
        {
            HomePage.Instance.Show(true);
        }

        void OnReplayRelease(GameObject go)
        {
            // Sets up the replay page for the scene just played, then shows it.
            ChosePropertyPage.Instance.Intial(PlayingData.SceneName, -1, -1);
            ChosePropertyPage.Instance.Show(true);
        }

        void OnRoleRelease(GameObject go)
        {
            RoleBatteryPop.Instance.Show(true);
        }

        void OnHighScoreRelease(GameObject go)
        {
            // The Facebook tip shows at most once, because its flag is set before the popup opens.
            // It needs a record reached during this page's lifetime and a player who is not logged
            // in or is still logging in. Every other press opens the leaderboard.
            if (!CommonSetting.Instance.IsShowFacebookTip && isNewRecord && (!Social.IsSocialLogon || Social.IsSocialLogging))
            {
                CommonSetting.Instance.IsShowFacebookTip = true;
                FacebookPop.Instance.ShowForLeaderboard();
            }
            else
            {
                LeaderboardPop.Instance.Show(true);
            }
        }

        /// <summary>
        /// Escape returns home only while GameRoot exists and its current layer is "UI". The null
        /// check comes first so CurLayer is never read through a null root.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            //Escape
            if (Input.GetKeyDown(KeyCode.Escape) && GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI")
            {
                #region 按返回键的操作
                HomePage.Instance.Show(true);
                #endregion
            }
        }
    }
}
