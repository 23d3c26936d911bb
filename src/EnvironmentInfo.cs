/*
 * Reports the device language as culture-style codes by looking up Application.systemLanguage in a
 * fixed table and splitting the matched "language-region" string; a fixed package identifier is
 * also exposed. Each property repeats the lookup on every read and falls back to an X placeholder
 * when the language is not in the table.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// EnvironmentInfo
/// 不分品牌、國別，管理Unity的Application
/// </summary>
public class EnvironmentInfo
{
    /// <summary>
    /// 紀錄SystemLanguage與LanguageCode的對應Dictionary
    /// </summary>
    private static readonly Dictionary<SystemLanguage, string> LanguageDict = new Dictionary<SystemLanguage, string>()
    {
            { SystemLanguage.Afrikaans, "af-ZA" },
            { SystemLanguage.Arabic, "ar-EG" },
            { SystemLanguage.Basque, "eu-ES" },
            { SystemLanguage.Belarusian, "be-BY" },
            { SystemLanguage.Bulgarian, "bg-BG" },
            { SystemLanguage.Catalan, "ca-ES" },
            { SystemLanguage.Chinese, "zh-CN" },
            { SystemLanguage.Czech, "cs-CZ" },
            { SystemLanguage.Danish, "da-DK" },
            { SystemLanguage.Dutch, "nl-NL" },
            { SystemLanguage.English, "en-US" },
            { SystemLanguage.Estonian, "et-EE" },
            { SystemLanguage.Faroese, "fo-FO" },
            { SystemLanguage.Finnish, "fi-FI" },
            { SystemLanguage.French, "fr-FR" },
            { SystemLanguage.German, "de-DE" },
            { SystemLanguage.Greek, "el-GR" },
            { SystemLanguage.Hebrew, "he-IL" },
            { SystemLanguage.Hungarian, "hu-HU" },
            { SystemLanguage.Icelandic, "is-IS" },
            { SystemLanguage.Indonesian, "id-ID" },
            { SystemLanguage.Italian, "it-IT" },
            { SystemLanguage.Japanese, "ja-JP" },
            { SystemLanguage.Korean, "ko-KR" },
            { SystemLanguage.Latvian, "lv-LV" },
            { SystemLanguage.Lithuanian, "lt-LT" },
            { SystemLanguage.Norwegian, "nb-NO" },
            { SystemLanguage.Polish, "pl-PL" },
            { SystemLanguage.Portuguese, "pt-PT" },
            { SystemLanguage.Romanian, "ro-RO" },
            { SystemLanguage.Russian, "ru-RU" },
            { SystemLanguage.SerboCroatian, "un-UN" },
            { SystemLanguage.Slovak, "sk-SK" },
            { SystemLanguage.Slovenian, "sl-SI" },
            { SystemLanguage.Spanish, "es-ES" },
            { SystemLanguage.Swedish, "sv-SE" },
            { SystemLanguage.Thai, "th-TH" },
            { SystemLanguage.Turkish, "tr-TR" },
            { SystemLanguage.Ukrainian, "uk-UA" },
            { SystemLanguage.Vietnamese, "vi-VN" },
            { SystemLanguage.Unknown, "xx-XX" }
    };

    /// <summary>
    /// PackageName
    /// </summary>
    public static string PackageName
    {
        // Returns a constant; it is not read from the running application.
        get { return "com.melrarel.games.bubble.king.shooter"; }
    }

    /// <summary>
    /// $region, ar-AE, XX ...etc
    /// </summary>
    public static string TwoLetterISORegionName
    {
        get
        {
            // Languages absent from the table, such as SystemLanguage.ChineseSimplified, skip this
            // branch and get the placeholder.
            if (LanguageDict.ContainsKey(Application.systemLanguage))
            {
                // Every table value has exactly one hyphen, so index 1 is the region: Japanese
                // gives "ja-JP" and so "JP".
                return LanguageDict[Application.systemLanguage].Split('-')[1];
            }

            // Same result as SystemLanguage.Unknown, whose entry is "xx-XX".
            return "XX";
        }
    }

    /// <summary>
    /// $language, ar, en, ja ...etc
    /// </summary>
    public static string TwoLetterISOLanguageName
    {
        get
        {
            if (LanguageDict.ContainsKey(Application.systemLanguage))
            {
                // Index 0 is the language part: Japanese gives "ja", and Norwegian gives "nb", not
                // "no".
                return LanguageDict[Application.systemLanguage].Split('-')[0];
            }

            // Lower case here, matching the table's language parts, while the region fallback is
            // upper case.
            return "xx";
        }
    }

    /// <summary>
    /// $language, ar-AE, en-US, ja-JP ...etc
    /// </summary>
    public static string LanguageName
    {
        get
        {
            if (LanguageDict.ContainsKey(Application.systemLanguage))
            {
                // Returns the table value unchanged, for example "en-US" for English; Chinese maps
                // to "zh-CN".
                return LanguageDict[Application.systemLanguage];
            }

            // Keeps the same shape as a table value, so callers that split on '-' still get two
            // parts.
            return "xx-XX";
        }
    }
}
