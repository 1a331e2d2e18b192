/*
 * Keeps a key-to-text table, which either Init replaces whole. Translate falls back to the key,
 * and the parameter overloads fill "{name}" placeholders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using Welnevan.Model.Translations;

namespace Welnevan.Controller.Services.TranslationServices
{
    /// <summary>
    /// Translates the game's text keys. The settings are downloaded for the player's language
    /// (settings_&lt;Languages.GetLanguageCode(Application.systemLanguage)&gt;_&lt;test&gt;.bin), and
    /// SettingsService hands their Lockit entries to Init: each entry's localeId is the key, its value the text.
    /// A key with no entry gives the key itself. Parameters replace "{name}" in the text.
    /// </summary>
    public class TranslationService : ITranslator
    {
        private readonly IApplicationServices Services;

        public Dictionary<string, string> Data { get; private set; }

        public string LanguageCode { get; private set; }

        public TranslationService(IApplicationServices services)
        {
            Services = services;
            Data = new Dictionary<string, string>();
            // Fixed at construction from the system language.
            LanguageCode = Languages.GetLanguageCode(Application.systemLanguage);
        }

        public void Init(Dictionary<string, string> source)
        {
            // The table is copied, so later changes to the caller's dictionary do not reach it.
            Data = source != null ? new Dictionary<string, string>(source) : new Dictionary<string, string>();
        }

        public void Init(List<Lockit> source)
        {
            var data = new Dictionary<string, string>();
            if (source != null)
            {
                for (int i = 0; i < source.Count; i++)
                {
                    Lockit lockit = source[i];
                    // Skips null, hidden and id-less entries. For a repeated localeId the last
                    // entry wins, and a null value becomes an empty text.
                    if (lockit != null && !lockit.hidden && !string.IsNullOrEmpty(lockit.localeId))
                    {
                        data[lockit.localeId] = lockit.value ?? string.Empty;
                    }
                }
            }
            Data = data;
        }

        public string Translate(string id)
        {
            if (id == null)
            {
                // A null id gives an empty text, not the key.
                return string.Empty;
            }
            string value;
            return Data.TryGetValue(id, out value) ? value : id;
        }

        public string Translate(string id, Dictionary<string, object> parameters)
        {
            string text = Translate(id);
            if (parameters == null)
            {
                return text;
            }
            // Each placeholder is replaced at every occurrence. Placeholders with no parameter
            // stay as written.
            var sb = new StringBuilder(text);
            foreach (KeyValuePair<string, object> pair in parameters)
            {
                sb.Replace("{" + pair.Key + "}", Format(pair.Value));
            }
            return sb.ToString();
        }

        /// <summary>Parameters as name/value pairs: Translate("LevelStartPopup_Title", "level", 12).</summary>
        public string Translate(string id, params object[] parameters)
        {
            if (parameters == null || parameters.Length == 0)
            {
                return Translate(id);
            }
            var values = new Dictionary<string, object>();
            // Reads name/value pairs, and a trailing odd element is ignored: ("level", 12, "x")
            // sets only level. A repeated name keeps its last value.
            for (int i = 0; i + 1 < parameters.Length; i += 2)
            {
                values[Convert.ToString(parameters[i], CultureInfo.InvariantCulture)] = parameters[i + 1];
            }
            return Translate(id, values);
        }

        private static string Format(object value)
        {
            // The invariant culture prints 1.5 as "1.5" on any device, and null prints as nothing.
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
