using System;
using Newtonsoft.Json;
using Welnevan.Controller.Utils.Json;

namespace Welnevan
{
    /// <summary>
    /// The game's JSON reader and writer, handed on to Newtonsoft.Json with the rules of
    /// <see cref="StringifyContractResolver"/>: public fields and public read-write properties
    /// are read and written, members marked [StringifyIgnore] are not written, members the JSON
    /// has but the class lacks are ignored, enums are written as numbers and read from numbers
    /// or names, strings are kept as they are (no date conversion).
    /// It lives in the namespace Welnevan because its callers (in Welnevan.Model..., Welnevan.View,
    /// Welnevan.Controller.Services...) use it without a using directive.
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// One instance is shared by every call, so one resolver caches the contracts.
        /// ReferenceLoopHandling.Ignore drops a member that points back to an object being written,
        /// instead of throwing.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new StringifyContractResolver(),
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            NullValueHandling = NullValueHandling.Include
        };

        /// <summary>Reads a value of type T; an empty or missing text gives default(T).</summary>
        public static T Parse<T>(string json)
        {
            // Whitespace-only text counts as empty too, so Parse<int>("  ") gives 0 without
            // throwing.
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        /// <summary>Writes a value as JSON; pretty gives indented output (boards shown in the editor), else compact.</summary>
        public static string Stringify(object value, bool pretty = false)
        {
            // Members holding null are still written, as null.
            return JsonConvert.SerializeObject(value, pretty ? Formatting.Indented : Formatting.None, Settings);
        }
    }
}
