using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;
using Assets.Scripts.Data;
using Xunit;

namespace Tests
{
    /// <summary>Boosters, energy, the daily bonus and the slot unlock, each through the player.</summary>
    public class BoosterEnergyBonusTests
    {
        // A first launch: the daily bonus (10 coins) is taken, so the player holds 210 coins.
        const string Start = "tap btnRate#2\nwait 2\n";
        const string ClassicLevel1 = "tap btnPuzzle\nwait 1\ntap Scene_1\nwait 3\ntap btnSelectEle\nwait 2\n";

        static bool Has(string screen, string line) => screen.Split('\n').Any(l => l.StartsWith(line));

        // The saved data of a key in the data folder's PlayerPrefs.txt, as the game's own coding keeps it.
        static XDocument Get(string data, string key)
        {
            var d = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
            Assert.True(Security.TryDecrypt(d[key], out string xml));
            return XDocument.Parse(xml);
        }

        static string Saved(string data, string key, string element) => Get(data, key).Root.Element(element).Value;

        static void Set(string data, string key, string element, string value)
        {
            string file = Path.Combine(data, "PlayerPrefs.txt");
            XDocument doc = Get(data, key);
            doc.Root.Element(element).Value = value;
            var d = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
            d[key] = Security.Encrypt(doc.ToString());
            File.WriteAllText(file, JsonSerializer.Serialize(d));
        }

        [Fact]
        public void BoosterScreenInEachMode()
        {
            string data = Play.NewData();
            var s = Play.Screens(Play.Run(Start + ClassicLevel1 +
                "tap btnGo#7\nwait 1\nscreen\n" +                          // Aim Line, 30 coins, into the open slot
                "tap btnGo#2\nwait 1\nscreen\ntap btnUnlock\nwait 1\nscreen\n" + // slot 2 for 100
                "tap btnGo#9\nwait 1\ntap btnGo#9\nwait 1\nscreen\n" +      // Lightning 80 leaves 0; a second one is too much
                "tap btnClose\nwait 1\ntap btnPlay\nwait 3\nscreen\nquit\n", data));
            Assert.True(Has(s[0], "sprite Protack/btn_line2 80,558"), s[0]);
            Assert.True(Has(s[0], "label \"180\""), s[0]);
            Assert.Contains("popups TipsUnLockPropSlotPop", s[1]);
            Assert.True(Has(s[1], "label \"Unlock this slot for [ffe600]100[-] coins?"), s[1]);
            Assert.True(Has(s[2], "sprite Protack/kuang 220,558"), s[2]);
            Assert.True(Has(s[2], "label \"80\" 128,"), s[2]);
            Assert.Contains("popups TipsPop", s[3]);
            Assert.True(Has(s[3], "label \"Not enough coins"), s[3]);
            Assert.Contains("page ClassicGamePage", s[4]);
            Assert.Equal("0", Saved(data, "PlayerData", "Coins"));          // 210 - 100 - 30 - 80
            Assert.Equal("4", Saved(data, "PlayerData", "PhysicalValues"));

            Set(data, "PlayerData", "PhysicalValues", "0");
            s = Play.Screens(Play.Run("tap btnPuzzle\nwait 1\ntap SaveModel\nwait 3\ntap btnSelectEle\nwait 2\ntap btnPlay\nwait 2\nscreen\nquit\n", data));
            Assert.Contains("page ChosePropertyPage", s[0]);
            Assert.Contains("popups TipsPhysicalValuePop", s[0]);           // no energy for the save map
            string e = Play.Last(Play.Run("tap btnEndless\nwait 2\ntap btnPlay\nwait 3\nscreen\nquit\n", data));
            Assert.Contains("page EndlessGamePage", e);                    // endless needs none
        }

        [Fact]
        public void EnergyComesBackAndRefills()
        {
            string data = Play.NewData();
            Play.Run(Start + "quit\n", data);
            Set(data, "PlayerData", "PhysicalValues", "2");
            Set(data, "PhysicalValueBonusData", "PhysicalValueBonusDataTime",
                XmlConvert.ToString(DateTime.Now.AddMinutes(-65), XmlDateTimeSerializationMode.RoundtripKind));
            var s = Play.Screens(Play.Run("wait 1\nscreen\ntap btnPuzzle\nwait 1\ntap Scene_1\nwait 3\ntap physicalValuesAddGo\nwait 2\nscreen\n" +
                "tap btnBuyMore\nwait 1\nscreen\nquit\n", data));
            Assert.False(Has(s[0], "label \"Energy\""), s[0]);              // the popup waits until asked for
            s.RemoveAt(0);
            Assert.Contains("popups TipsPhysicalValuePop", s[0]);
            Assert.True(Has(s[0], "label \"4\" 229,"), s[0]);              // two half hours away: 2 + 2
            Assert.Matches("label \"(29:[0-5][0-9]|30:00)\"", s[0]);        // the next one in a fresh half hour
            Assert.DoesNotContain("TipsPhysicalValuePop", s[1]);
            Assert.True(Has(s[1], "label \"5\" 100,"), s[1]);
            Assert.Equal("110", Saved(data, "PlayerData", "Coins"));
            Assert.Equal("5", Saved(data, "PlayerData", "PhysicalValues"));
        }

        [Fact]
        public void DailyBonusStreak()
        {
            // The day offered is the number under the highlighted cell.
            static string Day(string screen)
            {
                var l = screen.Split('\n').ToList();
                int i = l.FindIndex(x => x.StartsWith("sprite DailyBonus/current_day"));
                return i < 0 ? null : l[i + 1].Split('"')[1];
            }
            string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-ddT00:00:00");
            string twoDaysAgo = DateTime.Today.AddDays(-2).ToString("yyyy-MM-ddT00:00:00");
            string data = Play.NewData();

            string first = Play.Last(Play.Run("screen\n" + Start + "quit\n", data));
            Assert.Contains("popups BonusPop", first);
            Assert.Equal("1", Day(first));
            Assert.Equal("210", Saved(data, "PlayerData", "Coins"));
            Assert.Contains("popups\n", Play.Last(Play.Run("screen\nquit\n", data)) + "\n");   // once a day

            Set(data, "LoginData", "LoginedDataTime", yesterday);
            Assert.Equal("2", Day(Play.Last(Play.Run("screen\n" + Start + "quit\n", data))));
            Assert.Equal("230", Saved(data, "PlayerData", "Coins"));

            Set(data, "LoginData", "LoginedDataTime", twoDaysAgo);                      // a day missed
            Assert.Equal("1", Day(Play.Last(Play.Run("screen\n" + Start + "quit\n", data))));
            Assert.Equal("240", Saved(data, "PlayerData", "Coins"));
        }

        [Fact]
        public void SlotUnlocksWithExactlyItsPrice()
        {
            string data = Play.NewData();
            Play.Run(Start + "quit\n", data);
            Set(data, "PlayerData", "Coins", "100");
            string t = Play.Last(Play.Run(ClassicLevel1 + "tap btnGo#2\nwait 1\ntap btnUnlock\nwait 1\nscreen\nquit\n", data));
            Assert.True(Has(t, "sprite Protack/kuang 220,558"), t);
            Assert.Equal("0", Saved(data, "PlayerData", "Coins"));
            Assert.Contains(Get(data, "ClassicGameData").Root.Element("SceneDataList").Elements("PropSlotUnlocked"), e => e.Value == "2");
        }
    }

    /// <summary>The rules under energy and the daily bonus, called in this process (PlayerData is shared, so alone).</summary>
    [Collection("EnergyRules")]
    public class EnergyAndLoginRuleTests
    {
        [Theory]
        [InlineData(10, 3, 3)]     // inside the half hour: nothing yet
        [InlineData(50, 2, 3)]     // one whole half hour, not rounded up to two
        [InlineData(100, 1, 4)]    // three, the part of a fourth dropped
        [InlineData(150, 3, 5)]    // never above 5
        [InlineData(-10, 1, 1)]    // the clock set back: nothing
        public void EnergyRegeneration(int minutesAway, int before, int after)
        {
            DateTime stamp = DateTime.Now.AddMinutes(-minutesAway);
            var bonus = new PhysicalValueBonusData { PhysicalValueBonusDataTime = stamp };
            PlayerData.Instance.PhysicalValues = before;
            TimeSpan left = bonus.GetPhysicalValueBonusTimeSpan();
            Assert.Equal(after, PlayerData.Instance.PhysicalValues);
            if (minutesAway >= 30)
            {
                Assert.Equal(TimeSpan.Zero, left);
                Assert.True(DateTime.Now - bonus.PhysicalValueBonusDataTime < TimeSpan.FromSeconds(5)); // a new cycle from now
            }
            else
            {
                Assert.Equal(stamp, bonus.PhysicalValueBonusDataTime);
                double expect = minutesAway < 0 ? 30 : 30 - minutesAway;
                Assert.InRange(left.TotalMinutes, expect - 0.1, expect);
            }
        }

        [Theory]
        [InlineData(0, 3, 0, 3)]    // the same day: nothing, streak kept
        [InlineData(-1, 3, 4, 4)]   // the next day: one more
        [InlineData(-1, 7, 7, 7)]   // a week is the most
        [InlineData(-2, 5, 1, 1)]   // a day missed: start over
        [InlineData(1, 4, 0, 0)]    // the clock earlier than the marker: nothing, streak lost
        public void LoginStreak(int markerDays, int streak, int day, int streakAfter)
        {
            DateTime marker = DateTime.Today.AddDays(markerDays);
            var login = new LoginData { LoginedDataTime = marker, SerialDays = streak };
            Assert.Equal(day, login.GetLoginBonusDay());
            Assert.Equal(streakAfter, login.SerialDays);
            Assert.Equal(day > 0 ? DateTime.Today : marker, login.LoginedDataTime);  // a counted day moves the marker to today
        }
    }

    [CollectionDefinition("EnergyRules", DisableParallelization = true)]
    public class EnergyRulesCollection { }
}
