/*
 * Translation lookup keyed by string id, loaded through Init from either a string dictionary or a
 * list of Lockit entries, with Translate overloads taking no parameters, named parameters in a
 * dictionary, or positional parameters.
 */
using System.Collections.Generic;
using Welnevan.Model.Translations;

namespace Welnevan.Controller.Services.TranslationServices
{
    public interface ITranslator
    {
        Dictionary<string, string> Data { get; }

        void Init(Dictionary<string, string> source);

        void Init(List<Lockit> source);

        string Translate(string id);

        string Translate(string id, Dictionary<string, object> parameters);

        string Translate(string id, params object[] parameters);
    }
}
