/*
 * One translation entry: an id inherited from StaticData, a locale id and the translated text. The
 * three-argument constructor sets the inherited id together with the other two fields.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Translations
{
    public class Lockit : StaticData
    {
        public string localeId;
        public string value;

        public Lockit()
        {
        }

        public Lockit(int id, string localeId, string value)
        {
            this.id = id;
            this.localeId = localeId;
            this.value = value;
        }
    }
}
