/*
 * Drives the game through Play.Run scripts of taps, key presses, waits and "screen" dumps, then
 * parses each dump into a Screen to check its page, popups, music and items. Buttons that share a
 * name are told apart by a "#n" suffix, such as btnRate#2, and Count folds them back under one
 * name. Some tests build a data folder whose PlayerPrefs.txt holds encrypted, serialized progress
 * and pass it to the run. A folder reused across two runs carries what the first run saved into
 * the second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Assets.Game.Util;
using Assets.Scripts.Data;
using Xunit;

namespace Tests
{
    /// <summary>The start, the saved data, the world globe, the two level maps and the back key.</summary>
    public class MenuNavigationTests
    {
        /// <summary>
        /// Returns one Screen per "screen" command, in script order, so s[0] is the first dump.
        /// </summary>
        static List<Screen> Run(string script, string data = null) =>
            Play.Screens(Play.Run(script, data)).Select(s => new Screen(s.Split('\n').ToList())).ToList();

        // The sprite drawn under a button (the line before it).
        static string Under(Screen s, string button) =>
            s.Items[s.Items.FindIndex(i => i.kind == "button" && i.name == button) - 1].name;

        /// <summary>
        /// Matches the bare name or the name followed by '#'. "Scene_1" therefore counts Scene_1
        /// and Scene_1#2 but not Scene_10.
        /// </summary>
        static int Count(Screen s, string kind, string prefix) =>
            s.Items.Count(i => i.kind == kind && (i.name == prefix || i.name.StartsWith(prefix + "#")));

        // A data folder whose saved progress is a new profile changed by the given actions.
        static string DataWith(Action<ClassicGameData> classic, Action<SaveGameData> save = null)
        {
            // Each profile starts from its Intial defaults before the action runs, so the action
            // edits fully built level lists.
            var prefs = new Dictionary<string, string>();
            var c = new ClassicGameData();
            c.Intial();
            classic(c);
            prefs["ClassicGameData"] = Security.Encrypt(SerializerHelper.Serialize(c));
            // Save-mode progress is written only when an action for it is given; otherwise that
            // key is absent.
            if (save != null)
            {
                var s = new SaveGameData();
                s.Intial();
                save(s);
                prefs["SavaGameData"] = Security.Encrypt(SerializerHelper.Serialize(s));
            }
            string dir = Play.NewData();
            // The prefs are stored as a JSON object of key to encrypted text in a fresh data
            // folder.
            File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), JsonSerializer.Serialize(prefs));
            return dir;
        }

        [Fact]
        public void StartShowsHomePageWithDayOneBonus()
        {
            // A run with no saved data starts here.
            var s = Run("screen\n")[0];
            Assert.Equal("HomePage", s.Page);
            Assert.Equal(new[] { "BonusPop" }, s.Popups);
            Assert.Equal("background_main", s.Music);
            Assert.True(s.Has("sprite", "DailyBonus/current_day"));
            Assert.True(s.Has("button", "btnRate#2"));
        }

        [Fact]
        public void CoinsOfTheDailyBonusAreThereInTheNextRun()
        {
            string data = Play.NewData();
            // The first run taps btnRate#2 and quits, so the second run on the same folder opens
            // with no bonus popup, and the store shows 210.
            Run("tap btnRate#2\nwait 2\nquit\n", data);
            var s = Run("screen\ntap btnShop\nwait 1\nscreen\n", data);
            Assert.Empty(s[0].Popups);
            Assert.Equal(new[] { "StorePop" }, s[1].Popups);
            Assert.True(s[1].Has("label", "210"), s[1].ToString());
        }

        [Fact]
        public void GlobeShowsFiveWorldsAndLockedOneOffersUnlock()
        {
            // The raw output is kept as well as the screens so the billing line can be checked.
            string output = Play.Run("tap btnRate#2\nwait 2\ntap btnPuzzle\nwait 2\nscreen\ntap Scene_1#2\nwait 1\nscreen\ntap btnUnlock\nwait 1\nscreen\n");
            var s = Play.Screens(output).Select(x => new Screen(x.Split('\n').ToList())).ToList();
            Assert.Equal("ChooseScenePage", s[0].Page);
            // Five world buttons, four of them drawn locked, so only the first world is open.
            Assert.Equal(5, Count(s[0], "button", "Scene_1"));
            Assert.Equal(4, s[0].Sprites("choose_bg/btn_scene_1_locked").Count());
            Assert.Equal(new[] { "TipsUnLockScenePop" }, s[1].Popups);
            // The purchase is recorded as unpaid, so the popup closes and the same four worlds
            // stay locked.
            Assert.Contains("billing buy roundy_scene roundy_scene unpaid", output);
            Assert.Empty(s[2].Popups);
            Assert.Equal(4, s[2].Sprites("choose_bg/btn_scene_1_locked").Count());
        }

        [Fact]
        public void LevelListOpensLevelOneOnlyAndEscapeGoesBack()
        {
            // Tapping level 2 leaves the list in place, and Escape then returns to the globe.
            var s = Run("tap btnRate#2\nwait 2\ntap btnPuzzle\nwait 2\ntap Scene_1\nwait 3\nscreen\ntap btnSelectEle#2\nwait 1\nscreen\nkey Escape\nwait 1\nscreen\n");
            Assert.Equal("ChooseClassicLevelPage", s[0].Page);
            Assert.Equal(80, Count(s[0], "button", "btnSelectEle"));
            Assert.True(s[0].Has("sprite", "choose_level/power") && s[0].Has("label", "5"));
            // Scene_1_1 is the art of an open level and Scene_1_2 of a locked one, as the level-2
            // checks after a win in the classic play tests show.
            Assert.Equal("choose_level/Scene_1_1", Under(s[0], "btnSelectEle"));
            Assert.Equal("choose_level/Scene_1_2", Under(s[0], "btnSelectEle#2"));
            Assert.Equal("ChooseClassicLevelPage", s[1].Page);
            Assert.Equal("ChooseScenePage", s[2].Page);
        }

        [Fact]
        public void SaveMapOpensLevelOneOnly()
        {
            var s = Run("tap btnRate#2\nwait 2\ntap btnPuzzle\nwait 2\ntap SaveModel\nwait 2\nscreen\ntap btnSelectEle#2\nwait 1\nscreen\ntap btnSelectEle\nwait 1\nscreen\n");
            Assert.Equal("ChooseSaveLevelPage", s[0].Page);
            // Tapping the locked level 2 keeps the map, while tapping level 1 moves on to the
            // booster page.
            Assert.Equal(100, Count(s[0], "button", "btnSelectEle"));
            Assert.Equal("choose_savelevel/Scene_1_First_UnLocked", Under(s[0], "btnSelectEle"));
            Assert.Equal("choose_savelevel/Scene_1_Locked", Under(s[0], "btnSelectEle#2"));
            Assert.Equal("ChooseSaveLevelPage", s[1].Page);
            Assert.Equal("ChosePropertyPage", s[2].Page);
        }

        [Fact]
        public void EscapeGoesBackOnEachPageAndQuitsFromHome()
        {
            string output = Play.Run(string.Join("\n",
                "key Escape", "wait 1", "screen",
                "tap btnSetting", "wait 1", "tap btnHelp", "wait 1", "key Escape", "wait 1", "screen",
                "key Escape", "wait 1", "screen",
                "tap btnEndless", "wait 2", "key Escape", "wait 1", "screen",
                "tap btnPuzzle", "wait 2", "tap Scene_1", "wait 3", "tap btnSelectEle", "wait 2", "key Escape", "wait 1", "screen",
                "key Escape", "wait 1", "screen",
                "tap SaveModel", "wait 2", "tap btnSelectEle", "wait 2", "key Escape", "wait 1", "screen",
                "tap btnSelectEle", "wait 2", "tap btnPlay", "wait 3", "key Escape", "wait 1", "screen",
                "key Escape", "wait 1", "screen",
                "key Escape", "wait 1", "tap btnMenu", "wait 1", "key Escape", "wait 1", "key Escape", "wait 1", "screen",
                "tap btnShop", "wait 1", "key Escape", "wait 1", "screen",
                "key Escape", "wait 1", "screen",
                "tap btnContinue", "wait 1", "key Escape", "wait 1", "screen",
                "tap btnMenu", "wait 1", "screen", ""));
            // Each screen is reduced to its page and popups joined by spaces, so a screen with no
            // popup ends in a trailing space.
            var seen = Play.Screens(output).Select(x => new Screen(x.Split('\n').ToList()))
                .Select(x => x.Page + " " + string.Join(" ", x.Popups)).ToList();
            // Bonus popup closed; help, settings, booster screens, the game (pause), the maps back to home; the
            // store closes; the quit dialog opens, again after Continue; its menu button ends the game, so the
            // last screen is never printed.
            Assert.Equal(new[]
            {
                "HomePage ", "SettingPage ", "HomePage ", "HomePage ", "ChooseClassicLevelPage ", "ChooseScenePage ",
                "ChooseSaveLevelPage ", "ClassicSaveGamePage PausePop", "ClassicSaveGamePage ", "HomePage ",
                "HomePage ", "HomePage QuitPop", "HomePage QuitPop",
            }, seen);
        }

        [Fact]
        public void EscapeClosesTheShopOverTheBoosterPageAndNotThePage()
        {
            // The store is opened and closed from home first. On the booster page of level 1,
            // btnGo#12 is picked and the coin store is opened with coinAddGo, so the last Escape
            // must close only that store.
            var s = Run("tap btnRate#2\nwait 2\ntap btnShop\nwait 1\nkey Escape\nwait 1\ntap btnPuzzle\nwait 2\ntap Scene_1\nwait 3\n" +
                        "tap btnSelectEle\nwait 2\ntap btnGo#12\nwait 1\ntap coinAddGo\nwait 1\nkey Escape\nwait 1\nscreen\n");
            Assert.Equal("ChosePropertyPage", s[0].Page);
            Assert.Empty(s[0].Popups);
            Assert.True(s[0].Has("sprite", "Protack/btn_boom2"), s[0].ToString());  // the bomb stays picked
        }

        [Fact]
        public void StarredLevelOpensTheNextOneOnBothMaps()
        {
            // Classic level 1 holds one star and Save-mode level 1 holds two.
            string data = DataWith(c => c.SceneDataGet(1).SceneLevelDataGet(1).MaxStarNum = 1,
                                   s => s.SceneDataGet(1).SceneLevelDataGet(1).MaxStarNum = 2);
            // On the classic map the locked level 3 keeps the list while level 2 opens its booster
            // page. Two Escapes then lead back to the globe for the Save map.
            var s = Run("tap btnRate#2\nwait 2\ntap btnPuzzle\nwait 2\ntap Scene_1\nwait 3\nscreen\ntap btnSelectEle#3\nwait 1\nscreen\n" +
                        "tap btnSelectEle#2\nwait 1\nscreen\nkey Escape\nwait 1\nkey Escape\nwait 1\ntap SaveModel\nwait 2\nscreen\n", data);
            Assert.Equal("choose_level/Scene_1_1", Under(s[0], "btnSelectEle#2"));
            Assert.Equal("choose_level/Scene_1_2", Under(s[0], "btnSelectEle#3"));
            Assert.Equal("ChooseClassicLevelPage", s[1].Page);
            Assert.Equal("ChosePropertyPage", s[2].Page);
            Assert.Equal("ChooseSaveLevelPage", s[3].Page);
            Assert.Equal("choose_savelevel/Scene_1_UnLocked", Under(s[3], "btnSelectEle#2"));
            Assert.Equal("choose_savelevel/Scene_1_Locked", Under(s[3], "btnSelectEle#3"));
        }

        [Theory]
        [InlineData(139, 4)]
        [InlineData(140, 3)]
        public void WorldOpensAt140StarsInTheOneBefore(int stars, int locked)
        {
            string data = DataWith(c =>
            {
                var levels = c.SceneDataGet(1).SceneLevelDataList;
                // Fills world 1 three stars a level until the total is reached. 139 gives 46
                // levels of 3 and a 47th with 1; 140 gives the 47th level 2.
                for (int i = 0; stars > 0; i++, stars -= 3) levels[i].MaxStarNum = Math.Min(3, stars);
            });
            var s = Run("tap btnRate#2\nwait 2\ntap btnPuzzle\nwait 2\nscreen\ntap Scene_1#2\nwait 3\nscreen\n", data);
            Assert.Equal(locked, s[0].Sprites("choose_bg/btn_scene_1_locked").Count());
            // At 140 stars world 2 is open: three locked sprites remain and its map shows the
            // Scene_2 background. At 139 the unlock popup appears instead.
            if (locked == 3) Assert.True(s[1].Page == "ChooseClassicLevelPage" && s[1].Has("sprite", "Background/Scene_2"), s[1].ToString());
            else Assert.Equal(new[] { "TipsUnLockScenePop" }, s[1].Popups);
        }
    }
}
