using UnityEngine;

namespace Welnevan.Controller.Services.TranslationServices
{
    /// <summary>
    /// Language codes (ISO 639-1, lower case) as used in the settings' file names
    /// (settings_&lt;code&gt;_&lt;test&gt;.bin) and sent as the player's language.
    /// A language the game does not ship gives the default, "en".
    /// </summary>
    public static class Languages
    {
        /// <summary>
        /// Also the code for any language not listed below.
        /// </summary>
        public const string DefaultCode = "en";

        /// <summary>
        /// Any other SystemLanguage, Unknown included, gives "en".
        /// </summary>
        public static string GetLanguageCode(SystemLanguage language)
        {
            switch (language)
            {
                case SystemLanguage.English:
                    return "en";
                case SystemLanguage.German:
                    return "de";
                case SystemLanguage.French:
                    return "fr";
                case SystemLanguage.Italian:
                    return "it";
                case SystemLanguage.Portuguese:
                    return "pt";
                case SystemLanguage.Russian:
                    return "ru";
                case SystemLanguage.Spanish:
                    return "es";
                case SystemLanguage.Japanese:
                    return "ja";
                case SystemLanguage.Korean:
                    return "ko";
                case SystemLanguage.Polish:
                    return "pl";
                default:
                    return DefaultCode;
            }
        }
    }
}
