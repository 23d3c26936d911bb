/*
 * Translates bubble kinds to the short string codes used for them and back, and sorts kinds into
 * prop and plain-colour groups. Every GetCode overload ends in the three-argument form. That form
 * gives a colour kind a lowercase code when toxic, a code prefixed with "0" when it carries a
 * roundy, and an uppercase code otherwise. GetKind folds all three spellings back to one kind, so
 * the toxic and roundy flags do not survive a round trip. Kinds with no code come out as "#",
 * which GetKind turns into Null.
 */
using System.Collections.Generic;
using Assets.Scripts.Data;

namespace Assets.Scripts.Component.Element {
    public static class BubbleKindHelper {
        private static Dictionary<string, int> mPropTypeGuideIndexDict;
        /// <summary>
        /// Builds a new list on each call, so callers may change it freely. Its nine entries are
        /// exactly the lowercase codes the three-argument GetCode returns for the nine colour kinds
        /// when isToxic is true.
        /// </summary>
        public static List<string> GetToxicCodes() {
            List<string> toxicCodes = new List<string>();
            toxicCodes.Add("y");
            toxicCodes.Add("r");
            toxicCodes.Add("b");
            toxicCodes.Add("g");
            toxicCodes.Add("d");
            toxicCodes.Add("p");
            toxicCodes.Add("o");
            toxicCodes.Add("x");
            toxicCodes.Add("z");
            return toxicCodes;
        }

        /// <summary>
        /// Plain code for a kind: same as passing false for both flags, so Red gives "R".
        /// </summary>
        public static string GetCode(this BubbleKind kind) {
            return GetCode(kind, false, false);
        }

        public static string GetCode(this BubbleKind kind, bool isToxic) {
            return GetCode(kind, isToxic, false);
        }

        /// <summary>
        /// isToxic is tested before hasRoundy, so Red with both flags gives "r", Red with only
        /// hasRoundy gives "0R", and Red with neither gives "R". Air, Wood and Ice have no toxic
        /// spelling and ignore isToxic, while Stone through ElectricEffect ignore both flags.
        /// </summary>
        public static string GetCode(this BubbleKind kind, bool isToxic, bool hasRoundy) {
            switch (kind) {
                case BubbleKind.Yellow:
                    if (isToxic)
                        return "y";
                    else if (hasRoundy)
                        return "0Y";
                    else
                        return "Y";
                case BubbleKind.Red:
                    if (isToxic)
                        return "r";
                    else if (hasRoundy)
                        return "0R";
                    else
                        return "R";
                case BubbleKind.Blue:
                    if (isToxic)
                        return "b";
                    else if (hasRoundy)
                        return "0B";
                    else
                        return "B";
                case BubbleKind.Green:
                    if (isToxic)
                        return "g";
                    else if (hasRoundy)
                        return "0G";
                    else
                        return "G";
                case BubbleKind.Dark:
                    if (isToxic)
                        return "d";
                    else if (hasRoundy)
                        return "0D";
                    else
                        return "D";
                case BubbleKind.Purple:
                    if (isToxic)
                        return "p";
                    else if (hasRoundy)
                        return "0P";
                    else
                        return "P";
                case BubbleKind.Orange:
                    if (isToxic)
                        return "o";
                    else if (hasRoundy)
                        return "0O";
                    else
                        return "O";
                case BubbleKind.LightBlue:
                    if (isToxic)
                        return "x";
                    else if (hasRoundy)
                        return "0X";
                    else
                        return "X";
                case BubbleKind.LightRed:
                    if (isToxic)
                        return "z";
                    else if (hasRoundy)
                        return "0Z";
                    else
                        return "Z";
                // From here on only Air, Wood and Ice honour hasRoundy; every later case returns
                // one fixed uppercase letter.
                case BubbleKind.Air:
                    if (hasRoundy)
                        return "0C";
                    else
                        return "C";
                case BubbleKind.Wood:
                    if (hasRoundy)
                        return "0W";
                    else
                        return "W";
                case BubbleKind.Ice:
                    if (hasRoundy)
                        return "0S";
                    else
                        return "S";
                case BubbleKind.Stone:
                    return "T";
                case BubbleKind.Sponge:
                    return "J";
                case BubbleKind.AutoShoot:
                    return "F";
                case BubbleKind.ToxicPlus:
                    return "H";
                case BubbleKind.PlusShootBubble:
                    return "V";
                case BubbleKind.Money:
                    return "I";
                case BubbleKind.Special:
                    return "A";
                case BubbleKind.ElectricEffect:
                    return "E";
            }
            // Reached by any kind without a case above, such as Null, Bomb, IronBall or
            // SameRemove.
            return "#";
        }
        /// <summary>
        /// Matching is exact and case-sensitive: "R", "0R" and "r" all give Red, while "0r" or an
        /// empty string fall to default. A null string matches no case and also gives Null.
        /// </summary>
        public static BubbleKind GetKind(string code) {
            switch (code) {
                case "Y":
                case "0Y":
                case "y":
                    return BubbleKind.Yellow;
                case "R":
                case "0R":
                case "r":
                    return BubbleKind.Red;
                case "B":
                case "0B":
                case "b":
                    return BubbleKind.Blue;
                case "G":
                case "0G":
                case "g":
                    return BubbleKind.Green;
                case "D":
                case "0D":
                case "d":
                    return BubbleKind.Dark;
                case "P":
                case "0P":
                case "p":
                    return BubbleKind.Purple;
                case "O":
                case "0O":
                case "o":
                    return BubbleKind.Orange;
                case "X":
                case "0X":
                case "x":
                    return BubbleKind.LightBlue;
                case "Z":
                case "0Z":
                case "z":
                    return BubbleKind.LightRed;
                case "C":
                case "0C":
                    return BubbleKind.Air;
                case "W":
                case "0W":
                    return BubbleKind.Wood;
                case "S":
                case "0S":
                    return BubbleKind.Ice;
                case "T":
                    return BubbleKind.Stone;
                case "J":
                    return BubbleKind.Sponge;
                case "F":
                    return BubbleKind.AutoShoot;
                case "H":
                    return BubbleKind.ToxicPlus;
                case "V":
                    return BubbleKind.PlusShootBubble;
                case "I":
                    return BubbleKind.Money;
                case "A":
                    return BubbleKind.Special;
                case "E":
                    return BubbleKind.ElectricEffect;
                default:
                    return BubbleKind.Null;
            }
        }
        /// <summary>
        /// True for five kinds. Of these only Special and ElectricEffect have their own code in
        /// GetCode; the other three encode as "#".
        /// </summary>
        public static bool IsProp(this BubbleKind kind) {
            if (kind == BubbleKind.Special || kind == BubbleKind.Bomb || kind == BubbleKind.ElectricEffect || kind == BubbleKind.IronBall || kind == BubbleKind.SameRemove) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// True for the nine colour kinds, the same set that has both a toxic and a roundy code in
        /// GetCode and that GetToxicCodes covers.
        /// </summary>
        public static bool IsNormal(this BubbleKind kind) {
            if (kind == BubbleKind.Red || kind == BubbleKind.Yellow || kind == BubbleKind.Green || kind == BubbleKind.Purple || kind == BubbleKind.Dark || kind == BubbleKind.LightBlue || kind == BubbleKind.LightRed || kind == BubbleKind.Blue || kind == BubbleKind.Orange) {
                return true;
            }
            return false;
        }
    }
}
