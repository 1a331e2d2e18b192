/*
 * Declares a key-value store that reads and saves values per key as strings, ints or bools, with
 * separate calls for encrypted strings.
 */
namespace Welnevan.Controller.Services
{
    public interface IPlayerPrefsService
    {
        bool HasKey(string key);
        void DeleteKey(string key);
        string GetString(string key);
        void SaveString(string key, string value);
        int GetInt(string key);
        void SaveInt(string key, int value);
        bool GetBool(string key);
        void SaveBool(string key, bool value);
        string GetEncryptedString(string key);
        void SaveEncryptedString(string key, string value);
    }
}
