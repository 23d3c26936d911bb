/*
 * Drives the player through typed scripts and checks the screens it prints. Most tests call
 * Play.Run once, cut the output into screen blocks with Play.Screens and test lines by prefix. A
 * few tests keep one data folder for two runs, so the second run shows what the first one saved.
 * PaidPurchaseTests instead hosts the engine in this process, captures EngineHost.Note output and
 * restores Note and SoomlaStore.TestPays in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Assets.Scripts;
using Assets.Scripts.Data;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Roles, turrets and scenes, settings and help, rate, the leaderboard with the sign-in, and the shop, each through the player.</summary>
    public class ShopRoleSettingsTests
    {
        // A first launch: the daily bonus (10 coins) is taken, so the player holds 210 coins.
        const string Start = "tap btnRate#2\nwait 2\n";

        /// <summary>
        /// Tests each screen line by prefix. "label \"10\"" only matches a label whose text is
        /// exactly 10, because the closing quote is part of the prefix, while "label \"Not enough
        /// coins" matches any text that starts that way.
        /// </summary>
        static bool Has(string screen, string line) => screen.Split('\n').Any(l => l.StartsWith(line));

        [Fact]
        public void RolesTurretsAndScenes()
        {
            // The same folder is passed to the second run below, so that run can check the turret
            // unlock was saved.
            string data = Play.NewData();
            var s = Play.Screens(Play.Run(Start +
                "tap btnRole\nwait 1\ntap btnUnlockEle#2\nwait 1\nscreen\n" +           // Hippo costs 1000
                "tap btnClose\nwait 1\ntap turretsSelect\nwait 1\ntap btnUnlockEle\nwait 1\n" + // turret 2 costs 200
                "tap btnSelectEle\nwait 1\ntap btnSelectEle#2\nwait 1\nscreen\n" +
                "key Escape\nwait 1\ntap btnEndless\nwait 2\ntap btnPlay\nwait 2\nscreen\nquit\n", data));
            // s[0] is taken after the Hippo unlock tap, and 210 coins cannot pay its 1000, so the
            // tips popup is stacked on the role popup.
            Assert.Contains("popups RoleBatteryPop TipsPop", s[0]);
            Assert.True(Has(s[0], "sprite BatteryAndRole/role_hippo"), s[0]);
            Assert.True(Has(s[0], "label \"Not enough coins"), s[0]);
            Assert.True(Has(s[1], "sprite settingscreen/btn_chose_on 431,500"), s[1]); // turret 2 unlocked and selected
            Assert.True(Has(s[2], "sprite BatteryAndRole/bow_bt2_1"), s[2]);
            Assert.True(Has(s[2], "label \"10\""), s[2]);                              // 210 - 200

            // A new process on the same data. The Lion unlock is sent to billing and stays unpaid,
            // and the turret list still shows turret 2 selected at 431,500.
            string o = Play.Run("tap btnRole\nwait 1\ntap btnUnlockEle#5\nwait 1\ntap turretsSelect\nwait 1\nscreen\nquit\n", data);
            Assert.Contains("billing buy 1085 1085 unpaid", o);                           // Lion
            string t = Play.Last(o);
            Assert.True(Has(t, "button btnSelectEle#2 431,500"), t);                      // the unlock was saved
        }

        [Fact]
        public void SettingsAndHelp()
        {
            var s = Play.Screens(Play.Run(Start +
                "tap btnSetting\nwait 1\ntap btnMusic\nwait 1\nscreen\ntap btnMusic\ntap btnSound\ntap btnBubbleStyle2\nwait 1\nscreen\n" +
                "tap btnHelp\nwait 1\nscreen\ndrag 400 400 80 400\nwait 1\nscreen\ndrag 400 400 80 400\nwait 1\nscreen\n" +
                "drag 80 400 400 400\nwait 1\nscreen\nkey Escape\nwait 1\nkey Escape\nwait 1\n" +
                "tap btnEndless\nwait 2\ntap btnPlay\nwait 3\nscreen\nquit\n"));
            Assert.Contains("music none", s[0]);
            Assert.True(Has(s[0], "sprite pause/btn_music_on"), s[0]);
            Assert.Contains("music background_main", s[1]);
            Assert.True(Has(s[1], "sprite pause/btn_sound_on"), s[1]);
            Assert.True(Has(s[1], "sprite settingscreen/btn_chose_on 379,288"), s[1]);  // bubble style 2
            // Screens 2 to 5 are the help page before and after the three drags. Each must hold
            // exactly one dot_select line, or Single throws. Splitting "sprite TRoot/dot_select
            // x,y" on spaces gives the position at index 2, and its x is kept: 224, then 240 and
            // 256 after the two left drags, then 240 again after the right drag.
            int[] dot = s.Skip(2).Take(4).Select(x => x.Split('\n').Single(l => l.StartsWith("sprite TRoot/dot_select"))).Select(l => int.Parse(l.Split(' ')[2].Split(',')[0])).ToArray();
            Assert.Equal(new[] { 224, 240, 256, 240 }, dot);                              // three pages, swiped
            Assert.Contains("page HelpPage", s[2]);
            Assert.Contains("page EndlessGamePage", s[6]);
            // Which of the two sprites appears depends on the bubble style chosen earlier in the
            // same run.
            Assert.True(Has(s[6], "sprite PlayScreen/bubbles_6s") || Has(s[6], "sprite PlayScreen/bubbles_8s"), s[6]);
        }

        [Fact]
        public void RateGivesCoinsOnceAndRemembersSkip()
        {
            string data = Play.NewData();
            // Great is tapped twice while the rate screen shows the bonus, and the third visit is
            // skipped. The shop screen then shows the coins.
            string o = Play.Run(Start + "tap btnRate\nwait 1\nscreen\ntap btnGreat\nwait 1\ntap btnRate\nwait 1\nscreen\ntap btnGreat\nwait 1\n" +
                "tap btnRate\nwait 1\ntap btnSkip\nwait 1\ntap btnShop\nwait 1\nscreen\nquit\n", data);
            var s = Play.Screens(o);
            Assert.True(Has(s[0], "sprite RateScreen/word_bonus"), s[0]);
            Assert.False(Has(s[1], "sprite RateScreen/word_bonus"), s[1]);               // rated: no bonus any more
            // Each Great tap prints one openurl line, so there must be exactly two of them.
            Assert.Equal(2, o.Split('\n').Count(l => l == "openurl market://details?id=" + EnvironmentInfo.PackageName));
            // The 100-coin bonus is paid once, even though Great was tapped twice.
            Assert.True(Has(s[2], "label \"310\""), s[2]);                               // 210 + 100, once
            // PlayerPrefs.txt is a JSON map from key to string. The CommonSetting value is
            // encrypted, and it must decrypt to XML that holds the skip flag.
            var prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
            Assert.True(Security.TryDecrypt(prefs["CommonSetting"], out string xml));
            Assert.Contains("<IsRateScreenSkip>true</IsRateScreenSkip>", xml);
        }

        [Fact]
        public void LeaderboardAndSignIn()
        {
            string data = Play.NewData();
            // The shots use x = i*97 % 440 + 20, which stays between 20 and 459. For i=1 that is
            // 117, and for i=5 it is 485 % 440 + 20 = 65, so the shots are spread across the
            // board.
            string shots = string.Concat(Enumerable.Range(1, 30).Select(i => "touch " + (i * 97 % 440 + 20) + " 600\nwait 1.5\n"));
            var s = Play.Screens(Play.Run(Start + "tap btnEndless\nwait 2\ntap btnPlay\nwait 5\n" + shots + "wait 120\nscreen\n" +
                "tap btnMenu\nwait 1\ntap btnScoreloop\nwait 2\nscreen\ntap friendButtonEle\nwait 1\nscreen\n" +
                "tap btnLogin\nwait 2\nscreen\nquit\n", data));
            Assert.Contains("page GameOverPage", s[0]);
            // The label at 220,445 is cut at its first space, which keeps the surrounding quotes.
            // This only works while the score text has no spaces, and the later "label " + high
            // checks rely on those quotes.
            string high = s[0].Split('\n').Single(l => l.StartsWith("label") && l.EndsWith(" 220,445")).Split(' ')[1];
            Assert.NotEqual("\"0\"", high);
            Assert.True(Has(s[1], "label \"Player\"") && Has(s[1], "label " + high), s[1]); // global list
            Assert.Contains("popups LeaderboardPop FacebookPop", s[2]);                     // friends asks to sign in
            Assert.True(Has(s[3], "label \"Player\"") && Has(s[3], "label " + high), s[3]); // then lists them
            Assert.True(Has(s[3], "button friendInviteButtonEle"), s[3]);

            // The home page's Facebook button signs in and hides; the leaderboard shows the high score.
            // (a new launch: the button, hidden by the earlier sign-in, comes back after its 4-s grace delay)
            string o = Play.Run("wait 5\nscreen\ntap btnFacebook\nwait 2\nscreen\ntap btnScoreloop\nwait 2\ntap friendInviteButtonEle\nwait 1\nscreen\nquit\n", data);
            // A second launch on the same data, so the sign-in and high score from the first run
            // are still saved.
            s = Play.Screens(o);
            Assert.True(Has(s[0], "button btnFacebook"), s[0]);
            Assert.Contains("social login facebook", o);
            Assert.False(Has(s[1], "button btnFacebook"), s[1]);
            Assert.True(Has(s[2], "label " + high), s[2]);
            Assert.Contains("social invite friends", o);
        }

        [Fact]
        public void ShopListsPacksAndAPurchaseStaysUnpaid()
        {
            // The 1000-coin pack is tapped but never paid, so the coin label must still read 210
            // when the shop is opened again.
            var s = Play.Screens(Play.Run(Start + "tap btnShop\nwait 1\nscreen\ntap buy_coins_1000\nwait 1\nkey Escape\nwait 1\ntap btnShop\nwait 1\nscreen\nquit\n"));
            foreach (var (name, price) in new[] { ("1000 Coins", "0.99"), ("6000 Coins", "4.99"), ("15000 Coins", "9.99") })
                Assert.True(Has(s[0], "label \"" + name + "\"") && Has(s[0], "label \"" + price + "\""), s[0]);
            Assert.True(Has(s[0], "label \"210\""), s[0]);
            Assert.Contains("popups StorePop", s[1]);
            Assert.True(Has(s[1], "label \"210\""), s[1]);
        }
    }

    /// <summary>A paid market purchase through the game's own StoreEventHandler, in this process.</summary>
    [Collection("InProcess")]
    public class PaidPurchaseTests
    {
        [Fact]
        public void PaidPackAddsItsCoinsOncePerOrder()
        {
            // Sends tracking to the same closed local port that Play.Start uses for the child
            // process.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
            var notes = new List<string>();
            // Note is a static hook, so the old one is kept here and put back in finally for later
            // in-process tests.
            Action<string> note = EngineHost.Note;
            EngineHost.Note = notes.Add;
            try
            {
                EngineHost.Init(Play.NewData(), 1);
                // Builds a minimal scene: a UI-layer root holding a UIRoot, a child object with a
                // Camera, and the GameRoot. Three engine frames are then stepped before any coins
                // are read.
                GameObject root = new GameObject("UI Root");
                root.layer = LayerMask.NameToLayer("UI");
                root.AddComponent<UIRoot>();
                new GameObject("Camera").transform.parent = root.transform;
                root.transform.GetChild(0).gameObject.AddComponent<Camera>();
                root.AddComponent<GameRoot>();
                for (int i = 0; i < 3; i++) EngineHost.Frame();

                int before = PlayerData.Instance.Coins;
                // With TestPays set, the buy is asserted to add exactly 1000 coins and to record
                // its order id in HandledOrderList.
                SoomlaStore.TestPays = true;
                StoreInventory.BuyItem("coins_1000");
                string order = SoomlaStore.LastOrderId;
                Assert.Equal(before + 1000, PlayerData.Instance.Coins);
                Assert.Contains(order, PlayerData.Instance.HandledOrderList);

                // The market event is replayed with the same order id. Because that id is already
                // handled, the coin count must not change, and the note must still report the buy
                // as paid with that order id.
                StoreEvents.OnMarketPurchase(StoreData.COINS_1000_PACK, "", new Dictionary<string, string> { { "orderId", order } });
                Assert.Equal(before + 1000, PlayerData.Instance.Coins);
                Assert.Contains(notes, n => n.StartsWith("billing buy coins_1000 coins_1000 paid " + order));
            }
            finally
            {
                // Static flags outlive this test inside the process, so they are reset even when
                // an assertion fails.
                SoomlaStore.TestPays = false;
                EngineHost.Note = note;
            }
        }
    }
}
