namespace Welnevan.Controller.Services.TranslationServices
{
    /// <summary>
    /// The languages the game ships settings and translations for.
    /// </summary>
    public enum Language
    {
        /// <summary>
        /// The values count from 0 in this order.
        /// </summary>
        English,
        German,
        French,
        Italian,
        Portuguese,
        Russian,
        Spanish,
        Japanese,
        Korean,
        Polish
    }
}
