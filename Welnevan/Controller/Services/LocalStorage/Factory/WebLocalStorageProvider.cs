/*
 * Keeps each value as a string in PlayerPrefs under a key built from the type name, an optional
 * suffix and the format name, with no separator before the format. Reading a missing key gives
 * PlayerPrefs' default empty string.
 */
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.LocalStorage.Factory
{
    public class WebLocalStorageProvider : ILocalStorageProvider
    {
        public string WritablePath { get; set; }

        #region ILocalStorageProvider implementation

        public bool DoesExist<T>(FileFormat format = FileFormat.bin)
        {
            return PlayerPrefs.HasKey(GetKey<T>(format));
        }

        public bool DoesExist<T>(string sufix, FileFormat format = FileFormat.bin)
        {
            return PlayerPrefs.HasKey(GetKey<T>(sufix, format));
        }

        public string Load<T>(FileFormat format = FileFormat.bin)
        {
            return PlayerPrefs.GetString(GetKey<T>(format));
        }

        public string Load<T>(string sufix, FileFormat format = FileFormat.bin)
        {
            return PlayerPrefs.GetString(GetKey<T>(sufix, format));
        }

        public void Save<T>(string value, FileFormat format = FileFormat.bin)
        {
            // Plain saves whose key starts with Settings or Versions, meaning types whose names
            // start with those words, are dropped without writing. The suffixed overload below has
            // no such check.
            if (GetKey<T>(format).StartsWith("Settings") || GetKey<T>(format).StartsWith("Versions"))
                return;
            PlayerPrefs.SetString(GetKey<T>(format), value);
        }

        public void Save<T>(string value, string sufix, FileFormat format = FileFormat.bin)
        {
            PlayerPrefs.SetString(GetKey<T>(sufix, format), value);
        }

        public void Delete<T>(FileFormat format = FileFormat.bin)
        {
            PlayerPrefs.DeleteKey(GetKey<T>(format));
        }

        public void Delete<T>(string sufix, FileFormat format = FileFormat.bin)
        {
            PlayerPrefs.DeleteKey(GetKey<T>(sufix, format));
        }

        #endregion

        private string GetKey<T>(FileFormat format)
        {
            // There is no dot before the format: type Foo with bin becomes the key Foobin.
            return typeof(T).Name + format;
        }

        private string GetKey<T>(string sufix, FileFormat format)
        {
            // Type Foo, suffix 2 and bin become the key Foo_2bin.
            return typeof(T).Name + '_' + sufix + format;
        }
    }
}
