using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Save the Roundy played through the player (a fresh profile, seed 1: 210 coins, save level 1 open), the boosters
    /// carried into it and bought in it, and the save-mode rules: when a Roundy counts as freed, the save-me prices
    /// and the rising water of a sponge level.
    /// </summary>
    public class SavePlayTests
    {
        // Level 1: two rows of blue and red, a Roundy in the red bubble at the right end of the third row.
        static readonly string[] ToLevel1 =
            { "tap btnRate#2", "wait 2", "tap btnPuzzle", "wait 2", "tap SaveModel", "wait 2", "tap btnSelectEle", "wait 2" };
        // A shot straight up pops the middle blue and the Roundy's red group falls; a steep left shot frees nothing.
        const string FreeingShot = "touch 240 600", IdleShot = "touch 40 300";

        static string Run(IEnumerable<string> lines) => Play.Run(string.Join("\n", lines) + "\nquit\n");

        static IEnumerable<string> Times(int n, params string[] lines) => Enumerable.Repeat(lines, n).SelectMany(l => l);

        static List<string> Labels(string screen) =>
            Regex.Matches(screen, "^label \"(.*)\" ", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToList();

        /// <summary>The text of the label at a screen point: 240,100 shots left, 183,772 coins, 318,760 score.</summary>
        static string LabelAt(string screen, string at) =>
            Regex.Match(screen, "^label \"(.*)\" " + at + "$", RegexOptions.Multiline).Groups[1].Value;

        [Fact]
        public void SaveLevelIsWonWhenTheRoundyIsFreed()
        {
            var screens = Play.Screens(Run(ToLevel1.Concat(new[] { "tap btnPlay", "wait 4", FreeingShot, "wait 3", "screen", "wait 10", "screen" })));
            Assert.Contains("page ClassicSaveGamePage", screens[0]);
            Assert.Contains("Roundy saved!", Labels(screens[0]));
            Assert.Contains("page GameOverPuzzlePage", screens[1]);
            Assert.Contains("sprite gameover/youwin", screens[1]);
            Assert.Contains("sprite gameover/star2", screens[1]);
            Assert.Contains("button btnNext", screens[1]);
        }

        [Fact]
        public void SaveLevelIsLostWhenTheShotsRunOutAndTheOfferIsDeclined()
        {
            var screens = Play.Screens(Run(ToLevel1.Concat(new[] { "tap btnPlay", "wait 4" })
                .Concat(Times(25, IdleShot, "wait 1.5"))
                .Concat(new[] { "wait 1", "screen", "wait 5", "tap btnClose", "wait 3", "screen" })));
            Assert.Contains("popups TipsSaveSaveMePop", screens[0]);
            Assert.Equal("0", LabelAt(screens[0], "240,100"));
            Assert.Contains(Labels(screens[0]), l => l.StartsWith("No bubbles left!"));
            Assert.Contains("page GameOverPuzzlePage", screens[1]);
            Assert.Contains("sprite gameover/levelfailed", screens[1]);
            Assert.DoesNotContain("button btnNext", screens[1]);
        }

        [Fact]
        public void CarriedBombReplacesTheBubbleAndBlowsUpWhereItLands()
        {
            // Booster list on the booster screen: ... #11 lightning, #12 rainbow, #13 iron ball, #14 bomb.
            var screens = Play.Screens(Run(ToLevel1.Concat(new[]
                { "tap btnGo#14", "wait 1", "tap btnPlay", "wait 4", "screen", "tap propBobmoGo/btn", "wait 1", "screen", "touch 100 600", "wait 3", "screen" })));
            Assert.Contains("sprite PlayScreen/prop_bomb", screens[0]);
            Assert.Contains("sprite PlayScreen/bubbles_zhadan", screens[1]);
            Assert.DoesNotContain("sprite PlayScreen/prop_bomb", screens[1]);
            Assert.Equal(29, Board(screens[0]));
            Assert.True(Board(screens[2]) < 20, screens[2]);
            Assert.Equal("24", LabelAt(screens[2], "240,100"));
        }

        [Fact]
        public void InGameShopSellsABoosterForCoins()
        {
            var screens = Play.Screens(Run(ToLevel1.Concat(new[]
                { "tap btnPlay", "wait 4", "tap propBuyGo", "wait 1", "screen", "tap btnRight", "wait 1", "tap btnRight", "wait 1", "tap btnGet", "wait 2", "screen" })));
            Assert.Contains("popups BuyPropInGamePop", screens[0]);
            Assert.Contains("button btnGet", screens[0]);
            Assert.Equal("210", LabelAt(screens[0], "183,772"));
            Assert.Contains("popups\n", screens[1]);
            Assert.Equal("110", LabelAt(screens[1], "183,772"));
            Assert.Contains("sprite PlayScreen/prop_bomb", screens[1]);
            Assert.Equal("2", LabelAt(screens[1], "445,144"));
        }

        // ---- rules ----

        static int Board(string s) => Regex.Matches(s, @"^sprite PlayScreen/bubbles_\d+ \d+,(\d+)$", RegexOptions.Multiline)
            .Count(m => int.Parse(m.Groups[1].Value) > 300);

        [Fact]
        public void IronBallRainbowAndLightningEachReplaceTheBubbleAndActAsTheySay()
        {
            var a = Play.Screens(Run(ToLevel1.Concat(new[]
            {
                "tap btnGo#12", "tap btnGo#13", "wait 1", "tap btnPlay", "wait 4",
                "tap propIronBallGo/btn", "wait 1", "screen", "touch 240 600", "wait 3", "screen",
                "tap propBaidaGo/btn", "wait 1", "screen", "touch 100 600", "wait 3", "screen",
            })));
            // the iron ball goes straight through the middle column (5 bubbles) and on off the board, no bounce
            Assert.Contains("sprite PlayScreen/bubbles_ironball 240,130", a[0]);
            Assert.Equal(24, Board(a[1]));
            Assert.DoesNotContain("bubbles_ironball", a[1]);
            foreach (string gone in new[] { "219,708", "263,708", "240,668", "219,628", "263,628" })
                Assert.DoesNotContain(" " + gone + "\n", a[1] + "\n");
            // the rainbow bubble joins the red group on the left, whatever its colour
            Assert.Contains("sprite PlayScreen/bubbles_baida 240,130", a[2]);
            Assert.True(Board(a[3]) <= 17, a[3]);
            Assert.DoesNotContain("sprite PlayScreen/bubbles_9 43,628", a[3]);

            var b = Play.Screens(Run(ToLevel1.Concat(new[]
                { "tap btnGo#11", "wait 1", "tap btnPlay", "wait 4", "tap propLightningGo/btn", "wait 1", "screen", "touch 240 600", "wait 0.5", "screen" })));
            // lightning clears the whole row it strikes: nine pieces of row 2 scored at once
            Assert.Contains("sprite PlayScreen/bubbles_shandian 240,130", b[0]);
            Assert.True(Regex.Matches(b[1], @"^label ""\d+"" \d+,630$", RegexOptions.Multiline).Count >= 9, b[1]);
        }

        [Fact]
        public void RoundyCountsAsFreedOnlyWhenNoBubbleOnTheGridHoldsOne()
        {
            var screens = Play.Screens(Run(ToLevel1.Concat(new[] { "tap btnPlay", "wait 4", IdleShot, "wait 1.5", "screen", FreeingShot, "wait 3", "screen" })));
            // a shot that pops nothing leaves the Roundy caught and the level going on
            Assert.Equal("24", LabelAt(screens[0], "240,100"));
            Assert.Contains("sprite PlayScreen/bubbles_roundy", screens[0]);
            Assert.DoesNotContain("Roundy saved!", Labels(screens[0]));
            // once its bubble falls, the Roundy is saved (+500) and the level won
            Assert.DoesNotContain("sprite PlayScreen/bubbles_roundy", screens[1]);
            Assert.Equal("500", LabelAt(screens[1], "439,236"));
            Assert.Contains("Roundy saved!", Labels(screens[1]));
        }

        [Fact]
        public void SpongeLevelWaterRisesEverySixShotsAndSaveMesCostNothingThen220Then150()
        {
            // Win level 1 (coins 210 + 30) to open level 2, whose top row holds a sponge; shots up the middle right
            // neither free its Roundy (left) nor pop anything much.
            const string shot = "touch 300 700";
            var lines = ToLevel1.Concat(new[] { "tap btnPlay", "wait 4", FreeingShot, "wait 14", "tap btnCancel", "wait 1", "tap btnNext", "wait 2", "tap btnPlay", "wait 4" })
                .Concat(Times(6, shot, "wait 1.5", "screen"))                     // 0-5
                .Concat(Times(19, shot, "wait 1.5")).Concat(new[] { "wait 1", "screen", "tap btnSaveMe", "wait 1", "screen" }) // 6, 7
                .Concat(Times(10, shot, "wait 1.5")).Concat(new[] { "wait 1", "screen", "tap btnSaveMe", "wait 1", "screen" }) // 8, 9
                .Concat(new[] { shot, "wait 1.5", "screen", "tap btnSaveMe", "wait 1", "screen", "tap btnClose", "wait 6", "tap btnClose", "wait 6", "screen" }); // 10-12
            var s = Play.Screens(Run(lines));
            string Water(string screen) => Regex.Match(screen, @"^sprite PlayScreen/water_\d 240,(\d+)$", RegexOptions.Multiline).Groups[1].Value;
            // the water (screen y 92 = -308) stays for five shots and rises 19.67 with the sixth
            Assert.All(s.Take(5), x => Assert.Equal("92", Water(x)));
            Assert.Equal("112", Water(s[5]));
            // shots out: the first save-me is free and gives 10 shots
            Assert.Contains("popups TipsSaveSaveMePop", s[6]);
            Assert.Contains("Free", Labels(s[6]));
            Assert.Equal("10", LabelAt(s[7], "240,100"));
            Assert.Equal("240", LabelAt(s[7], "183,772"));
            // out again: 220 coins for 10 more
            Assert.Contains(Labels(s[8]), l => l.StartsWith("No bubbles left!"));
            Assert.Contains("220", Labels(s[8]));
            Assert.Equal("10", LabelAt(s[9], "240,100"));
            Assert.Equal("20", LabelAt(s[9], "183,772"));
            // the 36th shot brings the water to -190: drowning, 150 coins; 20 coins are not enough
            Assert.Contains(Labels(s[10]), l => l.StartsWith("The Roundies are drowning!"));
            Assert.Contains("150", Labels(s[10]));
            Assert.Contains("popups TipsSaveSaveMePop TipsPop", s[11]);
            Assert.Equal("20", LabelAt(s[11], "183,772"));
            Assert.Contains("sprite gameover/levelfailed", s[12]);
        }
    }
}
