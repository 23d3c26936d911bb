/*
 * Shows the end-of-level screen for a puzzle level after either a failed or a passed run, as one
 * page created on first use. A caller first runs Intial to choose the scene data, level data and
 * pass flag, then Show(true), which calls IntialShow. IntialShow swaps sprites, moves the score
 * widgets to their fail or pass positions and fills in the numbers. On a pass it also credits
 * coins and one physical value, and it saves at the end. Earned stars appear one after another,
 * each scale tween's completion callback either starting the next star or ending with
 * NewRecordEffect. The four buttons lead back to level selection, to a replay, to role choice or
 * to the next level.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Component.Page
{
    /// <summary>
    /// A single instance is reached through Instance, and its widgets are built once in Initialize
    /// and reused for every showing. IntialShow therefore resets each widget it touches instead of
    /// assuming a fresh state.
    /// </summary>
    public class GameOverPuzzlePage : PageBase
    {
        private static GameOverPuzzlePage _instance;

        /// <summary>
        /// Copied from the data chosen in Intial, and stay -1 until Intial has run at least once.
        /// </summary>
        public int CurSceneSerial = -1;
        public int CurLevelSerial = -1;
        /// <summary>
        /// Read by IntialShow and every button handler, so Intial must have set them before
        /// Show(true) is called.
        /// </summary>
        public SceneData CurSceneData;
        public SceneLevelData CurSceneLevelData;

        /// <summary>
        /// Selects the pass or fail layout in IntialShow; only the pass branch changes the player's
        /// coins and physical values.
        /// </summary>
        public bool IsPass;

        private UI2DSprite bg;
        private UI2DSprite bgTitle;

        /// <summary>
        /// Each star pairs a background sprite with a second sprite at the same position; only the
        /// second one is hidden, then scaled in from zero when that star is earned.
        /// </summary>
        private UI2DSprite star12DSpritebg;
        private UI2DSprite star12DSprite;
        private UI2DSprite star22DSpritebg;
        private UI2DSprite star22DSprite;
        private UI2DSprite star32DSpritebg;
        private UI2DSprite star32DSprite;
        private GameObject newRecordGo;

        private UI2DSprite scoreContainer;
        /// <summary>
        /// Widgets with a position 1 and a position 2 use 1 for a failed run and 2 for a passed
        /// run; IntialShow assigns one of them on every showing.
        /// </summary>
        private Vector3 scoreContainerPosition1;
        private Vector3 scoreContainerPosition2;

        private NumberEle coinNumberEle;
        private Vector3 coinLabelPosition1;
        private Vector3 coinLabelPosition2;

        private NumberEle scoreNumberEle;
        private Vector3 scoreLabelPosition1;
        private Vector3 scoreLabelPosition2;
        
        private UILabel highscoreLabel;
        private Vector3 highscoreLabelPosition1;
        private Vector3 highscoreLabelPosition2;

        /// <summary>
        /// Shown only after a passed run, next to the panel, for the coins and the physical value
        /// that run added.
        /// </summary>
        private NumberEle addcoinNumberEle;
        private UILabel addPhysicalValuesLabel;

        private ButtonEle btnMenu;
        private ButtonEle btnReplay;

        private ButtonEle btnRole;
        /// <summary>
        /// Kept so IntialShow can put the button back at x -120 after a failed run moved it to x 0.
        /// </summary>
        private Vector3 btnRolePosition;

        private ButtonEle btnNext;

        /// <summary>
        /// Lazily creates the page on first access under the first UIRoot in UIRoot.list and runs
        /// Initialize exactly once for that instance.
        /// </summary>
        public static GameOverPuzzlePage Instance
        {
            get
            {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("GameOverPuzzlePage", "UI")
                    .AddComponent<GameOverPuzzlePage>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Builds every widget a single time, and is called from Instance. Fonts, colors and effect
        /// styles set here persist, while numbers, texts, sprites, positions and visibility are
        /// overwritten by IntialShow on each showing.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            bg = gameObject.AddUISprite("bg", "Background", "di", 0, new Vector2(0, 0));
            bgTitle = gameObject.AddUISprite("bgTitle", "gameover", "levelfailed", 2,
                new Vector2(0, 312));

            star12DSpritebg = gameObject.AddUISprite("star1bg", "gameover", "star1",
                4, new Vector2(-127, 179));
            star12DSprite = gameObject.AddUISprite("star1", "gameover", "star2",
                6, new Vector2(-127, 179));
            star22DSpritebg = gameObject.AddUISprite("star2bg", "gameover", "star1",
                4, new Vector2(0, 210));
            star22DSprite = gameObject.AddUISprite("star2", "gameover", "star2",
                6, new Vector2(0, 210));
            star32DSpritebg = gameObject.AddUISprite("star3bg", "gameover", "star1",
                4, new Vector2(127, 179));
            star32DSprite = gameObject.AddUISprite("star3", "gameover", "star2",
                6, new Vector2(127, 179));

            var gameObj = gameObject.AddUISprite("newRecordGo", "gameover", "newrecord",
                10, new Vector2(0, 0), true);
            newRecordGo = gameObj.gameObject;
            // Overrides the zero position passed to AddUISprite, so the badge sits at (168, 237)
            // with 0.9 scale until NewRecordEffect rescales it.
            newRecordGo.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            newRecordGo.transform.localPosition = new Vector3(168, 237, 0f);
            scoreContainerPosition1 = new Vector3(-38, 93);
            scoreContainerPosition2 = new Vector3(-38, 114);
            scoreContainer = gameObject.AddUISprite("scoreContainer", "gameover", "failscore",
                1, new Vector2(0, 0));
            // With a Top pivot, scoreContainerPosition1 and scoreContainerPosition2 place the
            // panel's top edge, so switching between them shifts the panel and all its child
            // labels by 21 units.
            scoreContainer.pivot = UIWidget.Pivot.Top;
            scoreContainer.transform.localPosition = scoreContainerPosition1;
            coinLabelPosition1 = new Vector3(54, -28.8f, 0f);
            coinLabelPosition2 = new Vector3(54, -28.8f, 0f);
            // The coin, score, high-score and added-coin widgets are children of scoreContainer,
            // so their positions are relative to the panel and move with it.
            coinNumberEle = scoreContainer.gameObject.AddGo("coinNumberEle", string.Empty)
                .AddComponent<NumberEle>();
            coinNumberEle.Initialize();
            coinNumberEle.transform.localPosition = coinLabelPosition1;
            coinNumberEle.numberLabel.trueTypeFont = Res.Arial;
            coinNumberEle.numberLabel.fontSize = 28;
            coinNumberEle.numberLabel.color = new Color32(255, 230, 0, 255);
            coinNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            coinNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
            coinNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
            // Only a starting value; IntialShow sets the coin count again from PlayerData before
            // every showing.
            coinNumberEle.SetNumber(PlayerData.Instance.Coins);
            coinNumberEle.DelaySet = 0.02f;
            scoreLabelPosition1 = new Vector3(13, -101, 0f);
            scoreLabelPosition2 = new Vector3(13, -92.4f, 0f);
            scoreNumberEle = scoreContainer.gameObject.AddGo("scoreNumberEle", string.Empty)
                .AddComponent<NumberEle>();
            scoreNumberEle.Initialize();
            scoreNumberEle.transform.localPosition = scoreLabelPosition1;
            scoreNumberEle.numberLabel.trueTypeFont = Res.Arial;
            scoreNumberEle.numberLabel.fontSize = 30;
            scoreNumberEle.numberLabel.color = Color.white;
            scoreNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            scoreNumberEle.numberLabel.effectColor = new Color32(69, 164, 215, 255);
            scoreNumberEle.numberLabel.effectStyle = UILabel.Effect.Outline8;
            // A Left pivot keeps the score's left edge fixed as the number of digits changes.
            scoreNumberEle.numberLabel.pivot = UIWidget.Pivot.Left;
            scoreNumberEle.numberLabel.transform.localPosition = new Vector3(0, 0, 0);
            scoreNumberEle.SetNumber(0);

            highscoreLabelPosition1 = new Vector3(14, -165, 0f);
            highscoreLabelPosition2 = new Vector3(14, -155, 0f);
            highscoreLabel = scoreContainer.gameObject.AddTTLabel("highscoreLabel", Res.Arial,
                26);
            highscoreLabel.color = new Color32(255, 230, 0, 255);
            highscoreLabel.fontStyle = FontStyle.Bold;
            highscoreLabel.effectColor = new Color(0, 0, 0, 0.192f);
            highscoreLabel.effectStyle = UILabel.Effect.Outline8;
            highscoreLabel.pivot = UIWidget.Pivot.Left;
            highscoreLabel.transform.localPosition = highscoreLabelPosition1;
            highscoreLabel.text = "0";
            addcoinNumberEle = scoreContainer.gameObject.AddGo("addcoinNumberEle", string.Empty)
                .AddComponent<NumberEle>();
            addcoinNumberEle.Initialize();
            addcoinNumberEle.transform.localPosition = new Vector3(38, -216.8f, 0f);
            addcoinNumberEle.numberLabel.trueTypeFont = Res.Arial;
            addcoinNumberEle.numberLabel.fontSize = 30;
            addcoinNumberEle.numberLabel.color = new Color32(255, 230, 0, 255);
            addcoinNumberEle.numberLabel.fontStyle = FontStyle.Bold;
            addcoinNumberEle.numberLabel.effectColor = new Color(0, 0, 0, 0.192f);
            addcoinNumberEle.numberLabel.effectStyle = UILabel.Effect.Outline8;
            addcoinNumberEle.numberLabel.pivot = UIWidget.Pivot.Left;
            addcoinNumberEle.numberLabel.transform.localPosition = new Vector3(0, 0, 0);
            addcoinNumberEle.SetNumber(0);
            // Hidden until IntialShow runs for a passed level.
            addcoinNumberEle.gameObject.SetActive(false);
            addcoinNumberEle.DelaySet = 0.02f;
            addPhysicalValuesLabel = scoreContainer.gameObject.AddTTLabel("addPhysicalValuesLabel",
                Res.Arial, 30);
            addPhysicalValuesLabel.color = new Color32(255, 230, 0, 255);
            addPhysicalValuesLabel.fontStyle = FontStyle.Bold;
            addPhysicalValuesLabel.effectColor = new Color(0, 0, 0, 0.192f);
            addPhysicalValuesLabel.effectStyle = UILabel.Effect.Outline8;
            addPhysicalValuesLabel.pivot = UIWidget.Pivot.Left;
            addPhysicalValuesLabel.transform.localPosition = new Vector3(195, -216.8f, 0f);
            addPhysicalValuesLabel.text = "+0";
            addPhysicalValuesLabel.gameObject.SetActive(false);
            // Each button's OnRelease is wired once here; the handlers read CurSceneData and
            // CurSceneLevelData when they fire, not when they are wired.
            btnMenu = gameObject.AddGo("btnMenu", string.Empty).AddComponent<ButtonEle>();
            btnMenu.Initialize(12, new Vector2(-120, -186),
                Res.SpriteGet("gameover", "btn_menu"));
            btnMenu.OnRelease += OnMenuBackRelease;
            btnReplay = gameObject.AddGo("btnReplay", string.Empty).AddComponent<ButtonEle>();
            btnReplay.Initialize(12, new Vector2(120, -192),
                Res.SpriteGet("gameover", "btn_replay"));
            btnReplay.OnRelease += OnReplayRelease;

            // Matches the position passed to btnRole.Initialize below, so IntialShow can restore
            // it later.
            btnRolePosition = new Vector3(-120, -280, 0f);
            btnRole = gameObject.AddGo("btnRole", string.Empty).AddComponent<ButtonEle>();
            btnRole.Initialize(12, new Vector2(-120, -280),
                Res.SpriteGet("Protack", "btn_changerole"));
            btnRole.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            btnRole.OnRelease += OnRoleRelease;
            // Attaches a NewEle badge to the role button, with IsNew set to true.
            var btnRoleNewEle = btnRole.gameObject.AddGo("New", string.Empty).AddComponent<NewEle>();
            btnRoleNewEle.Initialize(new Vector3(22, 20, 0));
            btnRoleNewEle.IsNew = true;
            btnRoleNewEle.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
            btnRoleNewEle.gameObject.transform.localPosition = new Vector3(17, 0, 0);

            btnNext = gameObject.AddGo("btnNext", string.Empty).AddComponent<ButtonEle>();
            btnNext.Initialize(12, new Vector2(120, -280),
                Res.SpriteGet("gameover", "btn_next"));
            btnNext.OnRelease += OnNextRelease;
            // Stays hidden until a passed run, because only passing offers a next level.
            btnNext.gameObject.SetActive(false);
        }

        /// <summary>
        /// Picks the data that IntialShow and the handlers read. The scene name must be one of the
        /// five classic names with a serial from 1 to 5, or the save-game name; otherwise
        /// CurSceneData keeps its earlier value.
        /// </summary>
        public void Intial(string inSceneName, int inSceneSerial, int inLevelSerial, bool inIsPass)
        {
            if (inSceneName == ClassicGameConfig.SceneName[0] || inSceneName == ClassicGameConfig.SceneName[1] ||
                inSceneName == ClassicGameConfig.SceneName[2] || inSceneName == ClassicGameConfig.SceneName[3] ||
                inSceneName == ClassicGameConfig.SceneName[4])
            {
                // Runs ClassicGameData's unlock refresh before the scene data is fetched.
                ClassicGameData.Instance.SceneDataUnlockRefresh();
                // For a classic name, a serial outside 1..5 skips the lookup, so CurSceneData
                // keeps its earlier value.
                if (inSceneSerial >= 1 && inSceneSerial <= 5)
                    CurSceneData = ClassicGameData.Instance.SceneDataGet(inSceneSerial);
            }
            else if (inSceneName == SaveGameConfig.SceneName)
            {
                CurSceneData = SaveGameData.Instance.SceneData_Save;
            }

            // All three values come from CurSceneData, which must be non-null here. CurLevelSerial
            // is taken from the level data's own LevelSerial, not from the argument.
            CurSceneSerial = CurSceneData.SceneSerial;
            CurSceneLevelData = CurSceneData.SceneLevelDataGet(inLevelSerial);
            CurLevelSerial = CurSceneLevelData.LevelSerial;
            IsPass = inIsPass;
        }

        /// <summary>
        /// Refreshes every widget from CurSceneData, CurSceneLevelData and IsPass each time the
        /// page is shown. Both branches set sprite, position and visibility explicitly, so a pass
        /// followed by a fail shows no stale pass widgets.
        /// </summary>
        public void IntialShow()
        {
            if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[2] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[3] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
            {
                // Classic scenes use a background named after the scene serial; for example,
                // serial 3 selects "Scene_3", and any other scene uses "di".
                bg.sprite2D = Res.SpriteGet("Background", string.Format("Scene_{0}", CurSceneData.SceneSerial));
            }
            else
            {
                bg.sprite2D = Res.SpriteGet("Background", "di");
            }
            if (!IsPass)
            {
                bgTitle.sprite2D = Res.SpriteGet("gameover", "levelfailed");
            }
            else
            {
                bgTitle.sprite2D = Res.SpriteGet("gameover", "youwin");
            }


            if (!IsPass)
            {
                star12DSprite.gameObject.SetActive(false);
                star22DSprite.gameObject.SetActive(false);
                star32DSprite.gameObject.SetActive(false);
            }
            else
            {
                // All star sprites are hidden first so stars from an earlier showing do not
                // linger. Only the first star is started here, and its tween's OnComplete
                // continues the chain through Star1Complete.
                star12DSprite.gameObject.SetActive(false);
                star22DSprite.gameObject.SetActive(false);
                star32DSprite.gameObject.SetActive(false);
                if (CurSceneLevelData.StarNum >= 1)
                {
                    star12DSprite.gameObject.SetActive(true);
                    // Scale starts at zero so DOScale grows the star to full size over 0.8
                    // seconds.
                    star12DSprite.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
                    star12DSprite.transform.DOScale(1.0f, 0.8f).OnComplete(Star1Complete);
                    var tSpriteList = new List<Sprite> {Res.SpriteGet("TRoot", "time_star")};

                    // A particle burst using the "NewRecord" preset is spawned at the star's world
                    // position, with the time_star sprite as its particle image.
                    var particleEleContainer = gameObject.AddGo("ParticleEleContainer", string.Empty)
                        .AddComponent<ParticleEleContainer>();
                    particleEleContainer.gameObject.transform.position = star12DSprite.transform.position;
                    particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["NewRecord"],
                        tSpriteList);
                    particleEleContainer.AddParticles(new Vector3(0, 0));
                    if (CommonSetting.Instance.IsSound)
                        AudioSource.PlayClipAtPoint(Res.AudioClips["star_give"], bg.gameObject.transform.position);
                }
                else
                {
                    // A passed level with zero stars skips the star chain and goes straight to the
                    // new-record check.
                    NewRecordEffect();
                }
            }
            // Hides the new-record badge. When a star was started above, the chain's last callback
            // later calls NewRecordEffect, which can show it again.
            newRecordGo.gameObject.SetActive(false);
            if (!IsPass)
            {
                // The fail and pass panels use different sprites and different heights (positions
                // 1 and 2).
                scoreContainer.sprite2D = Res.SpriteGet("gameover", "failscore");
                scoreContainer.transform.localPosition = scoreContainerPosition1;
            }
            else
            {
                scoreContainer.sprite2D = Res.SpriteGet("gameover", "score");
                scoreContainer.transform.localPosition = scoreContainerPosition2;
            }
            if (!IsPass)
            {
                coinNumberEle.SetNumber(PlayerData.Instance.Coins);
                coinNumberEle.transform.localPosition = coinLabelPosition1;
                // Starts the score at the base value and targets base plus bonus; for example,
                // Score 1200 and BonusScore 300 start at 1200, target 1500 and spawn a "+300"
                // label.
                scoreNumberEle.SetNumber(CurSceneLevelData.Score);
                scoreNumberEle.tarNumber = CurSceneLevelData.Score + CurSceneLevelData.BonusScore;
                scoreNumberEle.transform.localPosition = scoreLabelPosition1;
                if (CurSceneLevelData.BonusScore > 0)
                {
                    var scoreUpEle = gameObject.AddGo("BonusScore", string.Empty).AddComponent<ScoreUpEle>();
                    scoreUpEle.Initialize_BonusScore("+" + CurSceneLevelData.BonusScore,
                        scoreNumberEle.transform.position, 0);
                    // After Initialize_BonusScore places the label at the score's world position,
                    // it is moved 140 local units to the right.
                    scoreUpEle.transform.localPosition += new Vector3(140, 0, 0);
                }
                highscoreLabel.text = CurSceneLevelData.HighScore.ToString();
                highscoreLabel.transform.localPosition = highscoreLabelPosition1;
                addcoinNumberEle.gameObject.SetActive(false);
                addPhysicalValuesLabel.gameObject.SetActive(false);
            }
            else
            {
                // The coin counter shows the old balance before GetCoin is added at the next step,
                // then targets the new balance. For example, 500 coins and GetCoin 40 show 500
                // with target 540, while addcoinNumberEle goes from 0 to 40.
                coinNumberEle.SetNumber(PlayerData.Instance.Coins);
                coinNumberEle.transform.localPosition = coinLabelPosition2;
                scoreNumberEle.SetNumber(CurSceneLevelData.Score);
                scoreNumberEle.tarNumber = CurSceneLevelData.Score + CurSceneLevelData.BonusScore;
                scoreNumberEle.transform.localPosition = scoreLabelPosition2;
                if (CurSceneLevelData.BonusScore > 0)
                {
                    var scoreUpEle = gameObject.AddGo("BonusScore", string.Empty).AddComponent<ScoreUpEle>();
                    scoreUpEle.Initialize_BonusScore("+" + CurSceneLevelData.BonusScore,
                        scoreNumberEle.transform.position, 0);
                    scoreUpEle.transform.localPosition += new Vector3(140, 0, 0);
                }
                highscoreLabel.text = CurSceneLevelData.HighScore.ToString();
                highscoreLabel.transform.localPosition = highscoreLabelPosition2;
                if (CurSceneLevelData.GetCoin > 0)
                {
                    // Credits the level's coins to the player and reports the gain to AeTracker,
                    // tagged with the scene name plus "GameoverCoins". The credit happens on every
                    // Show(true) of a passed level.
                    PlayerData.Instance.Coins += CurSceneLevelData.GetCoin;
                    AeTracker.GetCurrency(StoreData.COIN_CURRENCY.Name, CurSceneLevelData.GetCoin,
                        PlayerData.Instance.Coins, CurSceneData.SceneName + "GameoverCoins");
                }
                addcoinNumberEle.gameObject.SetActive(true);
                addcoinNumberEle.SetNumber(0);
                addcoinNumberEle.tarNumber = CurSceneLevelData.GetCoin;

                coinNumberEle.tarNumber = PlayerData.Instance.Coins;
                // Adds one physical value, capped at 5; for example, 3 becomes 4, while 5 becomes
                // 6 and is set back to 5.
                PlayerData.Instance.PhysicalValues += 1;
                if (PlayerData.Instance.PhysicalValues > 5) PlayerData.Instance.PhysicalValues = 5;
                addPhysicalValuesLabel.gameObject.SetActive(true);
                addPhysicalValuesLabel.text = "+1";
            }

            if (!IsPass)
            {
                // On a fail btnNext is hidden, so btnRole moves from (-120, -280) to (0, -280)
                // while keeping its y.
                btnRole.transform.localPosition = new Vector3(0, btnRolePosition.y, 0);
                btnNext.gameObject.SetActive(false);
            }
            else
            {
                btnRole.transform.localPosition = new Vector3(btnRolePosition.x, btnRolePosition.y, 0);
                btnNext.gameObject.SetActive(true);
            }


            if (!IsPass)
            {
                if (CommonSetting.Instance.IsSound)
                    AudioSource.PlayClipAtPoint(Res.AudioClips["level_failed"], bg.gameObject.transform.position);
            }
            // Runs last, after the pass branch has changed Coins and PhysicalValues.
            GameRoot.Instance.DataSave(string.Empty);
        }

        /// <summary>
        /// Calls the base Show first, then refreshes the widgets only when displaying; hiding
        /// leaves them as they are.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly)
            {
                IntialShow();
            }
        }

        /// <summary>
        /// Called when the first star's scale tween ends. It starts the second star if at least two
        /// were earned, otherwise it ends the chain with NewRecordEffect.
        /// </summary>
        private void Star1Complete()
        {
            if (CurSceneLevelData.StarNum >= 2)
            {
                star22DSprite.gameObject.SetActive(true);
                star22DSprite.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
                // Chains to Star2Complete in the same way the first star chained here.
                star22DSprite.transform.DOScale(1.0f, 0.8f).OnComplete(Star2Complete);
                var tSpriteList = new List<Sprite> { Res.SpriteGet("TRoot", "time_star") };
                var particleEleContainer = gameObject.AddGo("ParticleEleContainer", string.Empty)
                    .AddComponent<ParticleEleContainer>();
                particleEleContainer.gameObject.transform.position = star22DSprite.transform.position;
                particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["NewRecord"],
                    tSpriteList);
                particleEleContainer.AddParticles(new Vector3(0, 0));
                if (CommonSetting.Instance.IsSound)
                    AudioSource.PlayClipAtPoint(Res.AudioClips["star2_give"], bg.gameObject.transform.position);
            }
            else
            {
                NewRecordEffect();
            }
        }

        /// <summary>
        /// Second link of the chain; a level with exactly two stars ends here with NewRecordEffect.
        /// </summary>
        private void Star2Complete()
        {
            if (CurSceneLevelData.StarNum >= 3)
            {
                star32DSprite.gameObject.SetActive(true);
                star32DSprite.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
                star32DSprite.transform.DOScale(1.0f, 0.8f).OnComplete(Star3Complete);
                var tSpriteList = new List<Sprite> { Res.SpriteGet("TRoot", "time_star") };
                var particleEleContainer = gameObject.AddGo("ParticleEleContainer", string.Empty)
                    .AddComponent<ParticleEleContainer>();
                particleEleContainer.gameObject.transform.position = star32DSprite.transform.position;
                particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["NewRecord"],
                    tSpriteList);
                particleEleContainer.AddParticles(new Vector3(0, 0));
                if (CommonSetting.Instance.IsSound)
                    AudioSource.PlayClipAtPoint(Res.AudioClips["star3_give"], bg.gameObject.transform.position);
            }
            else
            {
                NewRecordEffect();
            }
        }

        /// <summary>
        /// Final link, reached only with three stars. It runs NewRecordEffect and may show the
        /// rating popup.
        /// </summary>
        private void Star3Complete()
        {
            NewRecordEffect();
            // The popup is shown when the player has neither skipped nor already rated and at
            // least 3 days have passed since LastRateScreenShowTime; for example, 2.5 days shows
            // nothing and 3.1 days shows it.
            if (!CommonSetting.Instance.IsRateScreenSkip && !CommonSetting.Instance.IsRated)
                if (DateTime.Now.Subtract(CommonSetting.Instance.LastRateScreenShowTime).TotalDays >= 3.0f)
                    RatePop.Instance.Show(true);
        }

        /// <summary>
        /// Ends every star chain. It shows the badge only if the level data marks a new record, and
        /// otherwise keeps it hidden.
        /// </summary>
        private void NewRecordEffect()
        {
            if (!CurSceneLevelData.IsNewRecord)
            {
                newRecordGo.gameObject.SetActive(false);
                return;
            }
            newRecordGo.gameObject.SetActive(true);
            // Pops the badge from zero to 1.2 over 0.6 seconds after a 0.2 second delay. The
            // second tween, delayed 0.8 seconds, starts as the first ends (0.2 + 0.6) and settles
            // the scale at 1 over 0.1 seconds.
            newRecordGo.gameObject.transform.localScale = new Vector3(0, 0, 1f);
            newRecordGo.transform.DOScale(1.2f, 0.6f).SetDelay(0.2f);
            newRecordGo.transform.DOScale(1f, 0.1f).SetDelay(0.8f);
            var tSpriteList = new List<Sprite> { Res.SpriteGet("TRoot", "time_star") };
            var particleEleContainer = gameObject.AddGo("ParticleEleContainer", string.Empty)
                .AddComponent<ParticleEleContainer>();
            particleEleContainer.gameObject.transform.position = newRecordGo.transform.position;
            particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["NewRecord"],
                tSpriteList);
            particleEleContainer.AddParticles(new Vector3(0, 0));
        }

        #region Event
        /// <summary>
        /// Returns to the level list for the current mode. Classic scenes also record the scene as
        /// last selected before opening their list page, and the save-game scene opens its own list
        /// page.
        /// </summary>
        private void OnMenuBackRelease(GameObject go)
        {
            if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] || CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[2] || CurSceneData.SceneName == ClassicGameConfig.SceneName[3] || CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
            {
                ClassicGameData.Instance.SceneSerialLastSelected = CurSceneData.SceneSerial;
                ChooseClassicLevelPage.Instance.Show(true);
                ChooseClassicLevelPage.Instance.Intial(CurSceneData.SceneSerial);
            }
            else if (CurSceneData.SceneName == SaveGameConfig.SceneName)
            {
                ChooseSaveLevelPage.Instance.Show(true);
            }
        }

        /// <summary>
        /// Replays the same level by sending its scene and level serials to ChosePropertyPage
        /// before showing it.
        /// </summary>
        private void OnReplayRelease(GameObject go)
        {
            ChosePropertyPage.Instance.Intial(CurSceneData.SceneName, CurSceneData.SceneSerial,
                CurSceneLevelData.LevelSerial);
            ChosePropertyPage.Instance.Show(true);
        }

        /// <summary>
        /// Opens the role popup; no page data is passed.
        /// </summary>
        private void OnRoleRelease(GameObject go)
        {
            RoleBatteryPop.Instance.Show(true);
        }

        /// <summary>
        /// Moves to the level after the current one. The defaults of 1 are overwritten in every
        /// branch that opens ChosePropertyPage.
        /// </summary>
        private void OnNextRelease(GameObject go)
        {
            var sceneSerial = 1;
            var levelSerial = 1;

            if (CurSceneData.SceneName == ClassicGameConfig.SceneName[0] || CurSceneData.SceneName == ClassicGameConfig.SceneName[1] ||
                CurSceneData.SceneName == ClassicGameConfig.SceneName[2] || CurSceneData.SceneName == ClassicGameConfig.SceneName[3] || CurSceneData.SceneName == ClassicGameConfig.SceneName[4])
            {
                // Classic scenes have 80 levels each. For example, scene 2 level 37 goes to level
                // 38, scene 2 level 80 goes to scene 3 level 1, and scene 5 level 80 shows the
                // all-levels-passed popup.
                if (CurSceneLevelData.LevelSerial < 80)
                {
                    sceneSerial = CurSceneData.SceneSerial;
                    levelSerial = CurSceneLevelData.LevelSerial + 1;
                    ChosePropertyPage.Instance.Intial(CurSceneData.SceneName, sceneSerial, levelSerial);
                    ChosePropertyPage.Instance.Show(true);
                }
                else if (CurSceneData.SceneSerial < 5)
                {
                    sceneSerial = CurSceneData.SceneSerial + 1;
                    levelSerial = 1;
                    ChosePropertyPage.Instance.Intial(CurSceneData.SceneName, sceneSerial, levelSerial);
                    ChosePropertyPage.Instance.Show(true);
                }
                else
                {
                    TipsPassAllLevelPop.Instance.Show(true);
                }
            }
            else if (CurSceneData.SceneName == SaveGameConfig.SceneName)
            {
                // The save-game scene goes up to level 100; from level 100 the all-levels-passed
                // popup is shown instead.
                if (CurSceneLevelData.LevelSerial < 100)
                {
                    sceneSerial = CurSceneData.SceneSerial;
                    levelSerial = CurSceneLevelData.LevelSerial + 1;
                    ChosePropertyPage.Instance.Intial(CurSceneData.SceneName, sceneSerial, levelSerial);
                    ChosePropertyPage.Instance.Show(true);
                }
                else
                {
                    TipsPassAllLevelPop.Instance.Show(true);
                }
            }
        }
        #endregion

        /// <summary>
        /// The Escape key opens HomePage, but only when GameRoot exists and its current layer is
        /// "UI".
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GameRoot.Instance != null)
                    if (GameRoot.Instance.CurLayer == "UI")
                    {
                        HomePage.Instance.Show(true);
                    }
            }
        }
    }
}
