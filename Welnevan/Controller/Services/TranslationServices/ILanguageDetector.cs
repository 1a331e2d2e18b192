/*
 * Gives a Language either by detection with no input or from a language code string.
 */
namespace Welnevan.Controller.Services.TranslationServices
{
    public interface ILanguageDetector
    {
        Language DetectLanguage();

        Language GetLanguage(string languageCode);
    }
}
