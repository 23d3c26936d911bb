/*
 * Fills the public lookup tables once and hands out cached sprites and text on demand. Intial
 * loads the level XML from embedded resources via ReadText and makes named blank audio clips and
 * skeleton assets. It also builds the fonts and the prefab templates under one inactive holder
 * object. SpriteGet and WordsGet keep their own caches and work whether or not Intial has run.
 * Templates, fonts and level data exist only after Intial.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Component.Element;
using UnityEngine;

namespace Assets.Scripts.Util
{
    /// <summary>
    /// Everything the game loads by name: sprites, sounds, fonts, skeletons, prefab templates,
    /// level files and word tables. The data files are embedded in the assembly under their path
    /// below src/Resources (e.g. "Levels/Scene_1_Level_Data.xml"); art and sound are blank
    /// holders named by their key.
    /// </summary>
    public static class Res
    {
        /// <summary>
        /// A blank font named "Arial", created by Intial; it stays null until then.
        /// </summary>
        public static Font Arial;
        public static SystemLanguage Language;
        public static Dictionary<string, AudioClip> AudioClips = new Dictionary<string, AudioClip>();
        public static Dictionary<string, GameObject> GameObjects = new Dictionary<string, GameObject>();
        /// <summary>
        /// Keyed by level name without extension, e.g. "Scene_1_Level_Data"; each asset's text is
        /// the whole embedded XML file.
        /// </summary>
        public static Dictionary<string, TextAsset> SceneLevelData = new Dictionary<string, TextAsset>();
        public static Dictionary<string, SkeletonDataAsset> SkeletonDataAssets = new Dictionary<string, SkeletonDataAsset>();
        public static Dictionary<string, UIFont> UIFonts = new Dictionary<string, UIFont>();

        /// <summary>
        /// Cache keyed by "atlas/name", so repeated calls for one name return the same Sprite
        /// object.
        /// </summary>
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        /// <summary>
        /// File name to (key to text); a file is parsed on its first WordsGet and never read again.
        /// </summary>
        static readonly Dictionary<string, Dictionary<string, string>> words = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Also serves as the loaded flag: it is non-null only after Intial has got past the level
        /// files.
        /// </summary>
        static GameObject holder;

        static readonly string[] audioNames =
        {
            "allpass", "back_Christmas", "background1", "background_main", "bombo", "bubble_combo", "bubble_dis",
            "bubble_fall", "bubble_no_dis", "bubble_shoot", "button_click", "buy_pro", "change_bubble", "ele",
            "endlessover", "get_money", "hit_toxic_bubble", "hit_toxic_plus_bubble", "ice_breaking", "ironball_fire",
            "ironball_hit", "level_begin", "level_failed", "level_up", "modeclick", "reindeer", "remove_same_bubble",
            "roundyCry", "roundy_drown", "roundy_saved", "show_auto_shoot_bubble", "sponge_bubble", "sr_background",
            "star2_give", "star3_give", "star_give", "unlockscene", "waring", "water_rise", "youwin"
        };
        static readonly string[] levelNames =
        {
            "Scene_1_Level_Data", "Scene_2_Level_Data", "Scene_3_Level_Data", "Scene_4_Level_Data",
            "Scene_5_Level_Data", "Scene_SaveRoundy_Level_Data"
        };
        static readonly string[] fontNames = { "bonus", "combo_1_1", "combo_2_1", "combo_3_1", "score_1" };
        static readonly string[] skeletonNames = { "RoundyData", "ZebraData", "ReindeerData", "LionData", "HippoData", "ElephantsData" };

        /// <summary>
        /// Loads everything once; later calls do nothing.
        /// </summary>
        public static void Intial()
        {
            // Level files are read before holder is set, so if one fails to load, holder stays
            // null and a later call starts over; the indexer writes overwrite earlier entries
            // instead of throwing on duplicate keys.
            if (holder != null)
            {
                return;
            }
            Language = Application.systemLanguage;
            Arial = new Font();
            Arial.name = "Arial";

            foreach (string key in audioNames)
            {
                AudioClip clip = new AudioClip();
                clip.name = key;
                AudioClips[key] = clip;
            }
            foreach (string key in levelNames)
            {
                // For "Scene_1_Level_Data" this reads the resource
                // "Levels/Scene_1_Level_Data.xml".
                TextAsset asset = new TextAsset(ReadText("Levels/" + key + ".xml"));
                asset.name = key;
                SceneLevelData[key] = asset;
            }
            foreach (string key in skeletonNames)
            {
                SkeletonDataAsset asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
                asset.name = key;
                SkeletonDataAssets[key] = asset;
            }

            // Templates and fonts live under an inactive holder, so none of their behaviours run;
            // clones made by Instantiate have no parent and stay active.
            holder = new GameObject("ResTemplates");
            // Deactivated before any child is added, so no template or font component ever runs
            // inside the holder.
            holder.SetActive(false);
            foreach (string key in fontNames)
            {
                // Each font gets its own child named by its key, e.g. "score_1", holding a UIFont.
                UIFonts[key] = Child(holder, key).AddComponent<UIFont>();
            }
            // Runs last because every template is parented to holder, which must exist by now.
            BuildTemplates();
        }

        static void BuildTemplates()
        {
            // The bubble template is 44 by 44, the same size SpriteGet gives "bubbles_" sprites on
            // the PlayScreen atlas.
            GameObject go = Child(holder, "Bubble");
            UI2DSprite sprite = go.AddComponent<UI2DSprite>();
            sprite.sprite2D = SpriteGet("PlayScreen", "bubbles_4");
            sprite.width = 44;
            sprite.height = 44;
            sprite.depth = 20;
            go.AddComponent<BubbleEle>();
            GameObjects["Bubble"] = go;

            go = Child(holder, "Water");
            // Frame is the first child added here, so it sits at index 0 where the element looks
            // it up; adding another child earlier would move it.
            go.AddComponent<WaterEle>().uiSprite = Frame(go, "water_0", 480, 264, UIWidget.Pivot.Top);
            GameObjects["Water"] = go;

            go = Child(holder, "ToxicFront");
            sprite = go.AddComponent<UI2DSprite>();
            sprite.sprite2D = SpriteGet("PlayScreen", "toxic_front");
            sprite.width = 44;
            sprite.height = 44;
            GameObjects["ToxicFront"] = go;

            go = Child(holder, "ToxicBack");
            go.AddComponent<ToxicsEle>();
            // Six cloud children, Toxic_0 to Toxic_5, each with its own ToxicEle, sit under the
            // one ToxicsEle.
            for (int i = 0; i < 6; i++)
            {
                GameObject cloud = Child(go, "Toxic_" + i);
                sprite = cloud.AddComponent<UI2DSprite>();
                sprite.sprite2D = SpriteGet("PlayScreen", "toxic_back");
                sprite.width = 64;
                sprite.height = 64;
                cloud.AddComponent<ToxicEle>();
            }
            GameObjects["ToxicBack"] = go;

            go = Child(holder, "Role");
            go.AddComponent<SkeletonAnimation>();
            go.AddComponent<RolePlayEle>();
            GameObjects["Role"] = go;

            go = Child(holder, "BubbleSavedRoundy");
            go.AddComponent<BubbleSavedRoundyEle>().uiSprite = Frame(go, "small_roundy1", 64, 64, UIWidget.Pivot.Center);
            GameObjects["BubbleSavedRoundy"] = go;

            go = Child(holder, "BubbleRoundy");
            go.AddComponent<BubbleRoundyEle>().uiSprite = Frame(go, "bubbles_roundy_0", 44, 44, UIWidget.Pivot.Center);
            GameObjects["BubbleRoundy"] = go;

            go = Child(holder, "BubbleAutoShoot");
            go.AddComponent<BubbleAutoShootEle>().uiSprite = Frame(go, "bubbles_autoshoot_0", 44, 44, UIWidget.Pivot.Center);
            GameObjects["BubbleAutoShoot"] = go;
        }

        static GameObject Child(GameObject parent, string name)
        {
            // Created at the root and then reparented, so it keeps no active state of its own
            // apart from the holder.
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>
        /// Child 0 "FrameGo" holding the sprite the *Ele classes look up with GetChild(0).
        /// </summary>
        static UI2DSprite Frame(GameObject parent, string spriteName, int width, int height, UIWidget.Pivot pivot)
        {
            UI2DSprite sprite = Child(parent, "FrameGo").AddComponent<UI2DSprite>();
            sprite.sprite2D = SpriteGet("PlayScreen", spriteName);
            sprite.pivot = pivot;
            sprite.width = width;
            sprite.height = height;
            return sprite;
        }

        static string ReadText(string path)
        {
            // An unknown resource name gives a null stream, and the StreamReader constructor then
            // throws, so a missing level or words file makes Intial or WordsGet fail.
            using (Stream stream = typeof(Res).Assembly.GetManifestResourceStream(path))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// A blank sprite named "atlas/name", the same object for the same name. The flag is
        /// not needed by the blank art.
        /// </summary>
        public static Sprite SpriteGet(string atlas, string spriteName, bool flag = false)
        {
            // For example, "PlayScreen" and "bubbles_4" give the key "PlayScreen/bubbles_4", which
            // falls into the 44 by 44 case below.
            string key = atlas + "/" + spriteName;
            Sprite sprite;
            if (!sprites.TryGetValue(key, out sprite))
            {
                sprite = new Sprite();
                sprite.name = key;
                // The checks run in order: any Background sprite is 480 by 800 whatever its name,
                // then "white10_10" from any atlas is 10 by 10, then PlayScreen bubbles are 44 by
                // 44, and anything else is 64 by 64.
                if (atlas == "Background")
                {
                    sprite.width = 480;
                    sprite.height = 800;
                }
                else if (spriteName == "white10_10")
                {
                    sprite.width = 10;
                    sprite.height = 10;
                }
                else if (atlas == "PlayScreen" && spriteName.StartsWith("bubbles_"))
                {
                    sprite.width = 44;
                    sprite.height = 44;
                }
                else
                {
                    sprite.width = 64;
                    sprite.height = 64;
                }
                sprites[key] = sprite;
            }
            return sprite;
        }

        /// <summary>
        /// The text of key in the words file ("words_1", "words_2"), or the key itself when the
        /// file has no such line. The texts are English only, so the flag changes nothing.
        /// </summary>
        public static string WordsGet(string file, string key, bool flag = false)
        {
            Dictionary<string, string> table;
            if (!words.TryGetValue(file, out table))
            {
                table = new Dictionary<string, string>();
                // Split on '\n' only; the trailing '\r' of files with Windows line ends is trimmed
                // off each value below.
                foreach (string line in ReadText("Words/" + file + ".txt").Split('\n'))
                {
                    int at = line.IndexOf('=');
                    // Lines with no '=' or with '=' first are skipped. A repeated key keeps its
                    // last value, and the text keeps anything after the first '=', so
                    // "title=Play=Now" gives "Play=Now".
                    if (at > 0)
                    {
                        table[line.Substring(0, at)] = line.Substring(at + 1).TrimEnd('\r');
                    }
                }
                words[file] = table;
            }
            string text;
            // Falling back to the key shows the key on screen rather than failing when a text is
            // absent.
            return table.TryGetValue(key, out text) ? text : key;
        }
    }
}
