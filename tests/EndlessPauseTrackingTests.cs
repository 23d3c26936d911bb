/*
 * Drives the player process with scripted command strings and checks the parsed screens for
 * endless play, pausing, and reporting to a local stats server. Each script is a set of command
 * lines joined together. Play.Run returns what the player printed, Screens turns each screen block
 * into a Screen, and helpers such as Top, HudScore and Beside pick out items by sprite prefix or
 * by position. Tests that reuse one data folder depend on state saved by earlier runs, such as the
 * high score, coins and launch count. The last test bypasses the player and calls the endless
 * page's difficulty step by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Xunit;

namespace Tests
{
    /// <summary>Endless mode, pause, and tracking to the stats server stand-in, through the player.</summary>
    public class EndlessPauseTrackingTests
    {
        /// <summary>
        /// Each command is one line, and the waits give each page time to appear before the next
        /// tap.
        /// </summary>
        const string ToEndless = "tap btnRate#2\nwait 3\ntap btnEndless\nwait 2\ntap btnPlay\n";
        // With seed 1 these seven shots score over 10000 (one coin at the game's end).
        static readonly string Shots = string.Concat(new[] { "460 300", "60 600", "140 600", "60 600", "420 300", "420 600", "460 300" }
            .Select(p => "touch " + p + "\nwait 3\n"));

        static List<Screen> Screens(string output) =>
            Play.Screens(output).Select(s => new Screen(s.Split('\n').ToList())).ToList();

        /// <summary>
        /// Gives the highest y among bubble sprites, so comparing it across screens shows whether
        /// the board moved. Max throws on a screen with no bubbles.
        /// </summary>
        static int Top(Screen s) => s.Sprites("PlayScreen/bubbles_").Max(b => b.y);
        static string[] Labels(Screen s) => s.Items.Where(i => i.kind == "label").Select(i => i.name).ToArray();
        /// <summary>
        /// Finds the score by its fixed HUD position. Single throws unless exactly one label sits
        /// at that exact point.
        /// </summary>
        static string HudScore(Screen s) => s.Items.Single(i => i.kind == "label" && i.x == 269 && i.y == 761).name;

        /// <summary>The label drawn beside a sprite (the energy count beside the heart, the coins beside the coin).</summary>
        static string Beside(Screen s, string sprite)
        {
            var at = s.Sprites(sprite).First();
            // A label counts as beside the sprite when it is within 30 in both x and y. First
            // throws if the sprite or any such label is missing, and when several labels are near,
            // item order decides which one is returned.
            return s.Items.First(i => i.kind == "label" && Math.Abs(i.x - at.x) < 30 && Math.Abs(i.y - at.y) < 30).name;
        }

        [Fact]
        public void EndlessGameRunsToItsEndAndKeepsTheHighScore()
        {
            string data = Play.NewData();
            // Four screens are captured: Ready-Go at 0.5 s, the moved board 4.5 s later, the HUD
            // after the seven shots, and the game-over page after a long idle wait.
            var run = Screens(Play.Run(ToEndless + "wait 0.5\nscreen\nwait 4.5\nscreen\n" + Shots + "screen\nwait 120\nscreen\n", data));
            Assert.True(run[0].Has("sprite", "TRoot/go"), run[0].ToString());       // Ready-Go
            Assert.True(Top(run[1]) < Top(run[0]), "the board drifts down");
            int score = int.Parse(HudScore(run[2]));
            Assert.True(score >= 10000, "shots pop and score: " + score);
            Screen over = run[3];
            Assert.Equal("GameOverPage", over.Page);
            // Coins before the reward, the score, the high score, the coins earned, the name; the record badge.
            Assert.Equal(new[] { "212", score.ToString(), score.ToString(), (score / 10000).ToString(), "Player" }, Labels(over).Take(5));
            Assert.True(over.Has("sprite", "gameover/endless_rewards") && over.Has("sprite", "gameover/newrecord"));

            // A later run: a game without shots scores less; the high score is kept, no reward, no badge.
            over = Screens(Play.Run("tap btnEndless\nwait 2\ntap btnPlay\nwait 120\nscreen\n", data)).Last();
            Assert.Equal("GameOverPage", over.Page);
            // The same data folder carries the earned coins over, so a score of 12000 gives 212 +
            // 1 = 213. The rate tap is left out because the rating popup was already handled in
            // the first run.
            Assert.Equal(new[] { (212 + score / 10000).ToString(), "0", score.ToString(), "Player" }, Labels(over).Take(4));
            Assert.False(over.Has("sprite", "gameover/endless_rewards") || over.Has("sprite", "gameover/newrecord"));
        }

        [Fact]
        public void PauseStopsTheGameThenContinueReplayAndMenu()
        {
            // The screens are: playing, paused, continued, paused by Escape, continued by Escape,
            // and home after Escape then menu.
            var s = Screens(Play.Run(ToEndless + "wait 5\nscreen\ntap btnPause\nwait 3\nscreen\ntap btnContinue\nscreen\n" +
                                     "key Escape\nwait 1\nscreen\nkey Escape\nscreen\nkey Escape\ntap btnMenu\nwait 1\nscreen\n"));
            Assert.Equal(new[] { "PausePop" }, s[1].Popups);
            Assert.False(s[1].Has("button", "btnPause") || s[1].Sprites("PlayScreen/bubbles_").Any(), "the game is hidden");
            Assert.Empty(s[2].Popups);
            // Allows one unit of drift between the screen before the pause and the one after
            // continuing.
            Assert.True(Top(s[0]) - Top(s[2]) <= 1, "the board stood still while paused");
            Assert.Equal(new[] { "PausePop" }, s[3].Popups);                     // Escape pauses
            Assert.Empty(s[4].Popups);                                            // and Escape continues
            Assert.True(s[4].Has("button", "btnPause"));
            Assert.Equal("HomePage", s[5].Page);                                  // menu from endless

            // Replay of a classic level goes back to its booster screen and spends energy again; menu: its level list.
            s = Screens(Play.Run("tap btnRate#2\nwait 2\ntap btnPuzzle\nwait 2\ntap Scene_1\nwait 3\ntap btnSelectEle\nwait 1\n" +
                                 "tap btnPlay\nwait 4\ntap btnPause\nwait 1\ntap btnReplay\nwait 1\nscreen\n" +
                                 "tap btnPlay\nwait 4\nscreen\nkey Escape\nwait 1\ntap btnMenu\nwait 1\nscreen\n"));
            Assert.Equal("ChosePropertyPage", s[0].Page);
            Assert.Equal("4", Beside(s[0], "Protack/heart"));
            Assert.Equal("ClassicGamePage", s[1].Page);
            Assert.Equal("ChooseClassicLevelPage", s[2].Page);
            Assert.Equal("3", Beside(s[2], "choose_level/power"));

            // From the third launch every third pause left open for the ad delay shows an ad; one continued sooner counts none.
            string data = Play.NewData();
            // Two bare launches on the same data make the run below the third launch.
            Play.Run("quit\n", data);
            Play.Run("quit\n", data);
            string run = Play.Run(ToEndless + "wait 5\ntap btnPause\nwait 0.5\ntap btnContinue\nwait 0.2\n" +
                                  "tap btnPause\nwait 2\ntap btnContinue\nwait 0.2\ntap btnPause\nwait 2\ntap btnContinue\nwait 0.2\nscreen\n" +
                                  "tap btnPause\nwait 2\nquit\n", data);
            // Both lines must appear, and the ad must follow the endless page. If the ad line is
            // missing, IndexOf gives -1 and the check fails.
            Assert.True(run.IndexOf("ad interstitial shown") > run.IndexOf("page EndlessGamePage"), run);
        }

        /// <summary>The stats server stand-in, run in this process on a free port, recording to a log file.</summary>
        sealed class StatsServer : IDisposable
        {
            readonly TcpListener listener;
            /// <summary>
            /// The log lives in a fresh temp folder; Requests stays empty until the server first
            /// writes to it.
            /// </summary>
            public readonly string Log = Path.Combine(Play.NewData(), "stats.log");
            public readonly Dictionary<string, string> Env;

            public StatsServer()
            {
                listener = global::Program.Start(0, Log);
                // The port is read after starting because port 0 lets the system choose one.
                // Passing this environment to Play.Run overrides the default proxy.
                Env = new Dictionary<string, string> { { "http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port } };
            }

            public string[] Requests => File.Exists(Log) ? File.ReadAllLines(Log) : new string[0];

            public void Dispose()
            {
                listener.Stop();
                // TestReissue is static, so it is cleared here to keep entries from leaking into
                // later tests.
                global::Program.TestReissue.Clear();
            }
        }

        [Fact]
        public void CoinsGainedReachTheStatsServer()
        {
            using var server = new StatsServer();
            Play.Run("tap btnRate#2\nwait 10\nquit\n", null, server.Env);
            string[] got = server.Requests;
            Assert.Contains(got, r => r.StartsWith("http://stats.example/v1/Login?"));
            // The daily bonus of 10 raises the starting coins to 210, and the report carries both
            // the gain and the new total.
            Assert.Contains(got, r => r.StartsWith("http://stats.example/v1/CoinItem?") && r.Contains("GainCoin=Coins:10:210&GainReason=DailyBonus"));
        }

        [Fact]
        public void AReissueListedAtTheServerCreditsItsCoinPackOnce()
        {
            using var server = new StatsServer();
            global::Program.TestReissue.Add(new object[] { 777, "coins_1000" });
            string data = Play.NewData();
            Screen first = Screens(Play.Run("tap btnRate#2\nwait 3\ntap btnEndless\nwait 1\nscreen\n", data, server.Env)).Last();
            Assert.Equal("1210", Beside(first, "Protack/coins"));                  // 200 + 10 bonus + 1000
            Screen second = Screens(Play.Run("wait 3\ntap btnEndless\nwait 1\nscreen\n", data, server.Env)).Last();
            // The second run on the same data still shows 1210, so the pack is not credited again
            // even though the server was asked on both launches.
            Assert.Equal("1210", Beside(second, "Protack/coins"));
            Assert.Equal(2, server.Requests.Count(r => r.Contains("/PayReissue?")));
        }

        [Fact]
        public void EveryTwentyShotsTheEndlessGameGetsHarder()
        {
            EndlessGameConfig.Intial();
            EndlessGameConfig.GameIntial();
            // GetUninitializedObject skips constructors, so only fields set by reflection hold
            // values. The difficulty state itself lives in the static EndlessGameConfig, which the
            // two Intial calls reset.
            var page = (EndlessGamePage)RuntimeHelpers.GetUninitializedObject(typeof(EndlessGamePage));
            var t = typeof(EndlessGamePage);
            FieldInfo shots = t.GetField("shootNum", BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo speed = t.GetField("downSpeed", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo up = t.GetMethod("UpDifficult", BindingFlags.Instance | BindingFlags.NonPublic);
            speed.SetValue(page, EndlessGameConfig.DownSpeed);
            // Stands in for one shot by raising shootNum by one and then calling UpDifficult.
            void Shoot(int n) { for (int i = 0; i < n; i++) { shots.SetValue(page, (int)shots.GetValue(page) + 1); up.Invoke(page, null); } }

            Shoot(19);
            // After 19 shots the level is unchanged; the 20th shot raises it and resets the
            // counter to 0.
            Assert.Equal(1, EndlessGameConfig.Difficult);
            Shoot(1);
            Assert.Equal(2, EndlessGameConfig.Difficult);
            Assert.Equal(0, (int)shots.GetValue(page));
            Assert.Equal(3.794f + 0.6323333f, (float)speed.GetValue(page), 3);
            Assert.Equal((6, 35, 33, 2, 5), (EndlessGameConfig.bubbleTypeColor, EndlessGameConfig.probabilitySame,
                EndlessGameConfig.probabilityNoHand, EndlessGameConfig.probabilityWood, EndlessGameConfig.probabilityAir));
            Shoot(20);   // level 3: air odds down
            Assert.Equal((6, 4), (EndlessGameConfig.bubbleTypeColor, EndlessGameConfig.probabilityAir));
            // Another 600 shots, at 20 each, step the difficulty 30 more times before the final
            // speed and odds are checked.
            Shoot(20 * 30);
            Assert.Equal(9.485f, (float)speed.GetValue(page), 3);
            Assert.Equal((9, 5, 20, 19, 3), (EndlessGameConfig.bubbleTypeColor, EndlessGameConfig.probabilityWood,
                EndlessGameConfig.probabilitySame, EndlessGameConfig.probabilityNoHand, EndlessGameConfig.probabilityAir));
        }
    }
}
