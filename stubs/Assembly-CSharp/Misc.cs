// Stand-in for the game's language tables (Localizer) and its TFBGames audio paths and projectile marker.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The language tables: language -> (key -> text), and the current language.</summary>
public static class Localizer
{
    public enum Language { English, Chinese }

    private static Dictionary<Language, Dictionary<string, string>> m_localization = new Dictionary<Language, Dictionary<string, string>>
    {
        { Language.English, new Dictionary<string, string>() },
        { Language.Chinese, new Dictionary<string, string>() }
    };
#pragma warning disable 0414 // read by name
    private static Language m_locale = Language.English;
#pragma warning restore 0414
}

namespace TFBGames
{
    /// <summary>A sound path such as "Ancient Attack Vocals/Minotaur".</summary>
    public class AudioPathData
    {
        public string path;

        public static void ValidateAndAssignPathData(string path, ref AudioPathData data, Object context)
        {
            if (!string.IsNullOrEmpty(path)) data = new AudioPathData { path = path };
        }
    }

    public class Projectile : MonoBehaviour
    {
    }
}
