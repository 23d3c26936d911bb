/*
 * Loads the game's level and word tables in-process and checks their contents. The first test
 * starts the engine and Res, then reads every classic level of worlds 1 to 5 and the first 100
 * Save-mode levels of world 1. Each level's rows are cut into cells by Cells and every non-filler
 * cell must map to a known BubbleKind. The second test compares each key the code asks for with
 * what Res.WordsGet returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The data the game loads by name through Res: every level parses into bubbles the game knows, and every word
    /// the code asks for is in the word tables.
    /// </summary>
    [Collection("InProcess")]
    public class DataTests
    {
        // The cells of a level's rows: "0" and a code is one cell holding a Roundy; "-" fills an odd row.
        static List<string> Cells(string rows)
        {
            // Rows are separated by ';'. For example, "0203-" gives "02", "03", "-": the i++
            // inside Substring skips the code digit, so the loop's own i++ moves on to the next
            // cell.
            var cells = new List<string>();
            foreach (string row in rows.Split(';'))
                for (int i = 0; i < row.Length; i++)
                    cells.Add(row[i] == '0' ? row.Substring(i++, 2) : row.Substring(i, 1));
            return cells;
        }

        [Fact]
        public void EveryLevelLoadsAndParsesIntoKnownBubbles()
        {
            // Engine setup and Res.Intial come before any level lookup in this test.
            EngineHost.Init(Play.NewData(), 1);
            Res.Intial();
            for (int world = 1; world <= 5; world++)
                for (int level = 1; level <= ClassicGameConfig.MaxLevel; level++)
                {
                    LevelData data = ClassicSceneLevelData.Instance.LevelDataGet(world, level);
                    Assert.Equal(level, data.Level);
                    // With no '0' in a classic level there are no Roundy cells, so Cells reads
                    // every character as a single cell.
                    Assert.DoesNotContain("0", data.Rows);
                    // The "-" fillers are skipped; every other cell must resolve to something
                    // other than BubbleKind.Null.
                    Assert.All(Cells(data.Rows).Where(c => c != "-"), c => Assert.NotEqual(BubbleKind.Null, BubbleKindHelper.GetKind(c)));
                }
            // This is checked after the loop, which has already used MaxLevel as its bound, so
            // this pins the count of levels that were covered to 80 per world.
            Assert.Equal(80, ClassicGameConfig.MaxLevel);
            // Save-mode levels are read for world 1 only, 100 of them.
            for (int level = 1; level <= 100; level++)
            {
                SaveLevelData data = SaveSceneLevelData.Instance.LevelDataGet(1, level);
                Assert.Equal(level, data.Level);
                // Each Save-mode level must give the player bubbles to shoot and hold at least one
                // Roundy cell, marked by a leading '0'.
                Assert.True(data.EquipBubbleCount > 0);
                List<string> cells = Cells(data.Rows).Where(c => c != "-").ToList();
                Assert.Contains(cells, c => c.StartsWith("0"));
                Assert.All(cells, c => Assert.NotEqual(BubbleKind.Null, BubbleKindHelper.GetKind(c)));
            }
        }

        // A missing key comes back as the key itself (so NEW, whose text is its key, is left out).
        [Fact]
        public void EveryWordTheCodeAsksForIsThere()
        {
            string[] words1 = { "BUY", "COMING_SOON", "FreeSaveMe", "GET_BONUS", "INFO_PROP_3BUBBLESWAP", "INFO_PROP_ADD_SHOOT",
                "INFO_PROP_BAIDA", "INFO_PROP_BOMB", "INFO_PROP_IRONBALL", "INFO_PROP_LIGHTNING", "INFO_PROP_LINE",
                "INFO_PROP_PREVENTAUTOSHOOT", "INFO_PROP_PREVENTTOXIC", "INFO_PROP_PREVENTTOXICPLUS", "INFO_PROP_PREVENTWATER",
                "INFO_PROP_REMOVESAME", "PUZZLE_CLASSIC", "PUZZLE_ROUNDY", "ROUNDY_SAVED", "TIPS_SAVEME_DROWN",
                "TIPS_SAVEME_NOSHOOTBUBBLE", "TIPS_SAVEME_POISONED", "TITLE_SCENE_2", "TITLE_SCENE_3", "TITLE_SCENE_4",
                "TITLE_SCENE_5", "UNLOCK" };
            string[] words2 = { "Button_BuyMore", "TipsCongratulations1", "TipsCongratulations2", "Tips_AddEnergy",
                "Tips_ChoosePro", "Tips_Coin", "Tips_Energy", "Tips_HaveEnergy", "Tips_NextEnergy", "Tips_NotEnough",
                "UNLOCK_PROP_SLOT_1", "UNLOCK_PROP_SLOT_2", "UNLOCK_PROP_SLOT_3", "UnlockTips_1", "UnlockTips_2",
                "UnlockTips_3", "UnlockTips_4" };
            // Keys are built from enum names. A role name is prefixed with "role_" and
            // upper-cased. A BatteryType name loses its first two characters, so "bt5" becomes
            // "BATTERY_5_DESC".
            IEnumerable<string> built = Enum.GetNames(typeof(RoleType)).Select(r => ("role_" + r).ToUpper())
                .Concat(Enum.GetNames(typeof(BatteryType)).Select(b => "BATTERY_" + b.Substring(2) + "_DESC"));
            Assert.All(words1.Concat(built), k => Assert.NotEqual(k, Res.WordsGet("words_1", k)));
            Assert.All(words2, k => Assert.NotEqual(k, Res.WordsGet("words_2", k)));
            // This text must also carry a {0} slot for the code to fill in.
            Assert.Contains("{0}", Res.WordsGet("words_1", "TIPS_SAVEME_NOSHOOTBUBBLE"));
        }
    }
}
