using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Classic mode played through the player, and the rules the play modes rest on.</summary>
    public class ClassicPlayTests
    {
        static readonly string[] ToLevel1 =
            { "tap btnRate#2", "wait 2", "tap btnPuzzle", "wait 2", "tap Scene_1", "wait 3", "tap btnSelectEle", "wait 1", "tap btnPlay", "wait 4" };

        // ---- an adaptive driver: reads the board from `screen`, aims where a shot does what is wanted ----

        record Ball(string Kind, float X, float Y);

        /// <summary>The board's bubbles, the shooter's current bubble and where it leaves from.</summary>
        static (List<Ball> board, Ball cur) Read(Screen sc)
        {
            var gun = sc.Sprites("PlayScreen/guangshu").First();
            var balls = sc.Sprites("PlayScreen/bubbles_").Select(i => new Ball(i.name, i.x, i.y)).ToList();
            return (balls.Where(b => b.Y > gun.y + 60).ToList(), balls.First(b => b.X == gun.x && b.Y == gun.y));
        }

        /// <summary>
        /// Where a shot from the shooter toward (tx,ty) comes to rest: it flies straight, bounces off the side walls
        /// (x = 240 ± 208), stops at the first bubble within 40 and takes the nearest of that bubble's six cells.
        /// </summary>
        static (float x, float y)? Land(List<Ball> board, Ball cur, float tx, float ty)
        {
            float x = cur.X, y = cur.Y, dx = tx - x, dy = ty - y, d = MathF.Sqrt(dx * dx + dy * dy);
            dx /= d; dy /= d;
            for (int step = 0; step < 1000; step++)
            {
                x += dx * 2; y += dy * 2;
                if (x < 32 || x > 448) dx = -dx;
                Ball hit = board.FirstOrDefault(b => Dist(b.X, b.Y, x, y) <= 40);
                if (hit == null) continue;
                // Even rows sit at x = 43 + 44j, odd rows at 64 + 44j.
                float l = ((int)hit.X - 43) % 44 == 0 ? -23 : -21;
                var cells = new[] { (-44f, 0f), (44f, 0f), (l, 40f), (l + 44, 40f), (l, -40f), (l + 44, -40f) }
                    .Select(o => (x: hit.X + o.Item1, y: hit.Y + o.Item2)).OrderBy(c => Dist(c.x, c.y, x, y)).First();
                if (cells.x < 40 || cells.x > 442 || board.Any(b => Dist(b.X, b.Y, cells.x, cells.y) < 10)) return null;
                return cells;
            }
            return null;
        }

        static float Dist(float ax, float ay, float bx, float by) => MathF.Sqrt((ax - bx) * (ax - bx) + (ay - by) * (ay - by));

        /// <summary>How many bubbles of the kind would join at (x,y), the new one included.</summary>
        static int Group(List<Ball> board, string kind, (float x, float y) at)
        {
            var shot = new Ball(kind, at.x, at.y);
            return Connected(board.Append(shot).ToList(), shot, b => b.Kind == kind).Count;
        }

        /// <summary>The point to touch: for a win the shot that pops most; for a loss the lowest landing that pops nothing.</summary>
        static (float x, float y) Aim(List<Ball> board, Ball cur, bool win)
        {
            var aims = board.SelectMany(b => new[] { (b.X, b.Y), (b.X - 22, b.Y - 40), (b.X + 22, b.Y - 40) })
                .Where(a => a.Item2 > 230 && a.Item2 < 740).Distinct();
            var options = aims.Select(a => (aim: a, at: Land(board, cur, a.Item1, a.Item2)))
                .Where(o => o.at != null).Select(o => (o.aim, at: o.at.Value, n: Group(board, cur.Kind, o.at.Value))).ToList();
            var best = win
                ? options.OrderByDescending(o => o.n >= 3 ? o.n + 100 : o.n).ThenByDescending(o => o.at.y).First()
                : options.Where(o => o.n < 3).OrderBy(o => o.at.y).First();
            return best.aim;
        }

        /// <summary>The board after a shot of the kind comes to rest at `at`: three or more of its colour pop, then
        /// whatever no longer hangs from the top row falls.</summary>
        static List<Ball> Apply(List<Ball> board, string kind, (float x, float y) at)
        {
            var shot = new Ball(kind, at.x, at.y);
            var all = board.Append(shot).ToList();
            var group = Connected(all, shot, b => b.Kind == kind);
            if (group.Count >= 3) all = all.Except(group).ToList();
            float top = board.Max(b => b.Y);
            var hung = new HashSet<Ball>();
            foreach (Ball b in all.Where(b => b.Y >= top - 1)) hung.UnionWith(Connected(all, b, _ => true));
            return all.Where(hung.Contains).ToList();
        }

        static HashSet<Ball> Connected(List<Ball> all, Ball from, Func<Ball, bool> joins)
        {
            var seen = new HashSet<Ball> { from };
            var todo = new Queue<Ball>(seen);
            while (todo.Count > 0)
            {
                Ball p = todo.Dequeue();
                foreach (Ball b in all.Where(b => joins(b) && !seen.Contains(b) && Dist(b.X, b.Y, p.X, p.Y) < 50))
                {
                    seen.Add(b);
                    todo.Enqueue(b);
                }
            }
            return seen;
        }

        static string Text(IEnumerable<Ball> board) =>
            string.Join(" ", board.OrderBy(b => -b.Y).ThenBy(b => b.X).Select(b => $"{b.Kind.Substring(19)}@{b.X},{b.Y}"));

        static int Label(Screen sc, int x, int y) =>
            int.Parse(sc.Items.First(i => i.kind == "label" && Math.Abs(i.x - x) < 20 && Math.Abs(i.y - y) < 20).name);

        /// <summary>Shoots until the play screen is left, a popup opens or the board is empty; returns the last screen.</summary>
        static Screen PlayOut(Session s, bool win, int maxShots = 40)
        {
            for (int shot = 0; shot < maxShots; shot++)
            {
                Screen sc = s.Screen();
                if (sc.Page != "ClassicGamePage" || sc.Popups.Length > 0) return sc;
                var (board, cur) = Read(sc);
                if (board.Count == 0) break;
                var (x, y) = Aim(board, cur, win);
                s.Do(FormattableString.Invariant($"touch {x:0} {y:0}"), "wait 2");
            }
            s.Do("wait 5");
            return s.Screen();
        }

        // ---- the jobs, through the player ----

        [Fact]
        public void ClassicLevelPlayedToAWin()
        {
            using var s = new Session();
            s.Do(ToLevel1.Take(6).ToArray());
            Screen list = s.Screen();
            Assert.True(list.Has("sprite", "choose_level/Scene_1_2"), "level 2 locked before");
            int energy = Label(list, 100, 759);
            s.Do(ToLevel1.Skip(6).ToArray());
            Screen start = s.Screen();
            Assert.Equal("ClassicGamePage", start.Page);
            int coins = Label(start, 183, 772), bubbles = Read(start).board.Count;

            Screen end = PlayOut(s, win: true);
            Assert.Equal("GameOverPuzzlePage", end.Page);
            Assert.True(end.Has("sprite", "gameover/youwin"), end.ToString());
            s.Do("wait 4");
            Screen result = s.Screen();
            // Stars by the score against 100 x 5 per starting bubble at 20 %, 50 %, 100 %; 10 coins a star.
            int score = Label(result, 215, 422), total = bubbles * 500;
            int stars = score >= total ? 3 : score >= total / 2 ? 2 : score >= total / 5 ? 1 : 0;
            Assert.True(stars > 0, result.ToString());
            Assert.Equal(stars, result.Sprites("gameover/star2").Count());
            Assert.Equal(10 * stars, Label(result, 240, 297));
            Assert.Equal(coins + 10 * stars, Label(result, 256, 485));
            Assert.True(result.Has("label", "+1"));

            s.Do("tap btnMenu", "wait 1");
            list = s.Screen();
            Assert.Equal("ChooseClassicLevelPage", list.Page);
            Assert.Equal(energy, Label(list, 100, 759)); // one spent to play, one won back
            Assert.Contains(list.Items, i => i.name == "choose_level/Scene_1_1" && i.x == 183 && i.y == 655); // level 2 open
            Assert.Equal(stars, list.Sprites("choose_level/star").Count());
            Assert.True(list.Has("label", stars + "/240"));
        }

        [Fact]
        public void ClassicLevelPlayedToALossWithTheSaveMeDeclined()
        {
            using var s = new Session();
            s.Do(ToLevel1);
            Screen offer = PlayOut(s, win: false);
            Assert.Equal(new[] { "TipsClassicSaveMePop" }, offer.Popups);
            Assert.Contains(Read(offer).board, b => b.Y <= 230); // the board reached the bottom
            Assert.True(offer.Has("label", "100"), offer.ToString());
            s.Do("key Escape", "wait 5");
            Screen end = s.Screen();
            Assert.Equal("GameOverPuzzlePage", end.Page);
            Assert.Empty(end.Popups);
            Assert.True(end.Has("sprite", "gameover/levelfailed"));
            Assert.Empty(end.Sprites("gameover/star2"));
            Assert.False(end.Has("button", "btnNext"));
            Assert.False(end.Has("label", "+1"));
        }

        [Fact]
        public void DefaultSceneGameUsesTheNumberedArtAndBackground1()
        {
            string game = Play.Screens(Play.Run(string.Join("\n", ToLevel1) + "\nscreen\n")).Last();
            Assert.Equal("ClassicGamePage", game.Split('\n')[0].Substring(5));
            Assert.Contains("music background1\n", game);
            Assert.Contains("sprite Background/Scene_1_1 ", game);
            Assert.Contains("sprite Background/Scene_1_2_T ", game);
            Assert.DoesNotContain("Default", game);
            Assert.DoesNotContain("Christmas", game);
        }

        // ---- rules the play modes rest on ----

        /// <summary>
        /// Level 1 of world 1, seed 1 (red, red, blue, red): each shot must leave the board the rules give. A red
        /// under the blues rests beside the bubble it hits; a second red beside it makes a pair, which stays; a blue
        /// into the blues pops all twelve, and the two reds and the four reds that hung only from them fall; a red
        /// banked off the left wall reaches the reds on the right and pops the eleven.
        /// </summary>
        [Fact]
        public void ShotsRestBesideTheHitBubbleThreeOrMorePopAndTheUnattachedFall()
        {
            using var s = new Session();
            s.Do(ToLevel1);
            var shots = new[] { (263, 622, 1), (230, 582, 1), (307, 622, -17), (32, 420, -11) };
            Screen sc = s.Screen();
            foreach (var (x, y, change) in shots)
            {
                var (board, cur) = Read(sc);
                var expected = Apply(board, cur.Kind, Land(board, cur, x, y).Value);
                s.Do($"touch {x} {y}", "wait 3");
                sc = s.Screen();
                Assert.Equal(Text(expected), Text(Read(sc).board));
                Assert.Equal(change, expected.Count - board.Count);
            }
        }

        [Fact]
        public void SaveMePriceIs100TimesUseSaveTimeAndDoublesAfterEachPaidOne()
        {
            using var s = new Session();
            s.Do(ToLevel1);
            Screen offer = PlayOut(s, win: false);
            Assert.True(offer.Has("label", "100"), offer.ToString());
            int coins = Label(offer, 183, 772);
            s.Do("tap btnSaveMe", "wait 3");
            Screen saved = s.Screen();
            Assert.Empty(saved.Popups);
            Assert.Equal(coins - 100, Label(saved, 183, 772));
            Assert.DoesNotContain(Read(saved).board, b => b.Y <= 230);   // the board was lifted

            offer = PlayOut(s, win: false);
            Assert.Equal(new[] { "TipsClassicSaveMePop" }, offer.Popups);
            Assert.True(offer.Has("label", "200"), offer.ToString());
            s.Do("tap btnSaveMe", "wait 1");  // 110 coins are too few for 200
            Assert.Equal(new[] { "TipsClassicSaveMePop", "TipsPop" }, s.Screen().Popups);
        }

        [Fact]
        public void ScoresOfRemovedFallingPiecesAndCombos()
        {
            var g = new Assets.Scripts.Component.Page.GetScore();
            Assert.Equal(new[] { 0, 100, 100, 100, 200, 300 }, Enumerable.Range(0, 6).Select(g.GetRemoveScoreByCount));
            Assert.Equal(800, g.GetShootScore(5));
            Assert.Equal(500, g.GetShootScore(5, 3));
            Assert.Equal(600, g.GetFallScore(3));
            Assert.Equal(700, g.GetFallScore(4, 2));
            Assert.Equal(new[] { 0, 100, 200, 500, 1000, 1500 },
                Enumerable.Range(0, 6).Select(c => { g.Combo = c; return g.GetComboScore(); }));
        }

        /// <summary>Stars by Score+Bonus against the level's bubble score at 20 %, 50 % and 100 %; a pass pays 10 coins
        /// per star above the best so far; a loss pays nothing.</summary>
        [Theory]
        [InlineData(1999, "bt1", true, 0, 0, 0)]
        [InlineData(2000, "bt1", true, 0, 1, 10)]
        [InlineData(5000, "bt1", true, 1, 2, 10)]
        [InlineData(10000, "bt1", true, 0, 3, 30)]
        [InlineData(10000, "bt1", true, 3, 3, 0)]
        [InlineData(9000, "bt5", true, 0, 3, 30)]      // +20 % bonus: 10800
        [InlineData(9000, "bt2", true, 0, 2, 20)]      // +5 %: 9450
        [InlineData(10000, "bt1", false, 0, 3, 0)]
        public void StarsAndCoinsAtTheEndOfALevel(int score, string battery, bool pass, int maxBefore, int stars, int coins)
        {
            var page = new Assets.Scripts.Component.Page.ClassicGamePage();
            var level = new Assets.Scripts.Data.SceneLevelData { Score = score, MaxStarNum = maxBefore };
            Set(page, "CurSceneLevelData", level);
            Set(page, "totalBubbleScore", 10000f);
            Set(page, "batteryType", Enum.Parse(typeof(Assets.Scripts.Data.BatteryType), battery));
            typeof(Assets.Scripts.Component.Page.ClassicGamePage).GetMethod("SetData", Flags).Invoke(page, new object[] { pass });
            Assert.Equal(stars, level.StarNum);
            Assert.Equal(coins, level.GetCoin);
            Assert.Equal(pass ? Math.Max(stars, maxBefore) : maxBefore, level.MaxStarNum);
        }

        const System.Reflection.BindingFlags Flags =
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;

        static void Set(object o, string name, object value)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Flags);
                if (f != null) { f.SetValue(o, value); return; }
            }
            throw new MissingFieldException(name);
        }
    }
}
