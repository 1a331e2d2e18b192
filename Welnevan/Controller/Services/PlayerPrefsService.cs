/*
 * Passes each call to UnityEngine.PlayerPrefs; each Save method flushes right after setting, and
 * the bool and encrypted variants are built on the int and string ones.
 */
using UnityEngine;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services
{
    /// <summary>
    /// The game's small settings over UnityEngine.PlayerPrefs: bools are kept as ints (1/0);
    /// encrypted strings (the game state "gs") go through the game's XorCipher, and are read back decrypted.
    /// </summary>
    public class PlayerPrefsService : IPlayerPrefsService
    {
        public bool HasKey(string key)
        {
            // A key set to an empty string still counts as present here.
            return PlayerPrefs.HasKey(key);
        }

        public void DeleteKey(string key)
        {
            // No Save follows, so the removal waits in memory until PlayerPrefs is next saved.
            PlayerPrefs.DeleteKey(key);
        }

        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public void SaveString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            // Flushing writes the value out now, not only when the application quits; SaveBool and
            // SaveEncryptedString get this by going through SaveInt and SaveString.
            PlayerPrefs.Save();
        }

        public int GetInt(string key)
        {
            // A missing key reads as 0, the same as a stored 0; HasKey tells them apart.
            return PlayerPrefs.GetInt(key);
        }

        public void SaveInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public bool GetBool(string key)
        {
            // A missing key reads as false; any nonzero int, not only 1, reads as true.
            return PlayerPrefs.GetInt(key, 0) != 0;
        }

        public void SaveBool(string key, bool value)
        {
            SaveInt(key, value ? 1 : 0);
        }

        public string GetEncryptedString(string key)
        {
            // Checked first so a key never saved gives null, which callers can tell from a stored
            // value.
            if (!PlayerPrefs.HasKey(key))
            {
                return null;
            }
            return XorCipher.Decrypt(PlayerPrefs.GetString(key));
        }

        public void SaveEncryptedString(string key, string value)
        {
            SaveString(key, XorCipher.Encrypt(value));
        }
    }
}
