/*
 * Implements the same file-per-type storage as the Android provider but always uses Unity's
 * persistent data path, with no search for a writable directory. File names are built by plain
 * concatenation: the type name, an optional underscore and suffix, a dot and the format name.
 * Failed reads return an empty string, and failed writes and deletes are swallowed.
 */
using System;
using System.IO;
using UnityEngine;

namespace Welnevan.Controller.Services.LocalStorage.Factory
{
    [LogAttributes("IosLocalStorageProvider")]
    public class IosLocalStorageProvider : ILocalStorageProvider
    {
        public string WritablePath
        {
            get
            {
                // Read on every access rather than cached, so each file path is resolved against
                // the current persistent data path.
                return Application.persistentDataPath;
            }
        }

        private const string underscore = "_";

        private const string formatSeperator = ".";

        #region ILocalStorageProvider implementation

        public bool DoesExist<T>(FileFormat format = FileFormat.bin)
        {
            return File.Exists(GetFilePath<T>(format));
        }

        public bool DoesExist<T>(string sufix, FileFormat format = FileFormat.bin)
        {
            return File.Exists(GetFilePath<T>(sufix, format));
        }

        public string Load<T>(FileFormat format = FileFormat.bin)
        {
            try
            {
                return File.ReadAllText(GetFilePath<T>(format));
            }
            catch (Exception)
            {
                // Any read failure, including a missing file, returns an empty string.
                return "";
            }
        }

        public string Load<T>(string sufix, FileFormat format = FileFormat.bin)
        {
            try
            {
                return File.ReadAllText(GetFilePath<T>(sufix, format));
            }
            catch (Exception)
            {
                return "";
            }
        }

        public void Save<T>(string value, FileFormat format = FileFormat.bin)
        {
            try
            {
                // Overwrites the whole file. Exceptions are dropped, so the caller gets no signal
                // that saving failed.
                File.WriteAllText(GetFilePath<T>(format), value);
            }
            catch (Exception)
            {
            }
        }

        public void Save<T>(string value, string sufix, FileFormat format = FileFormat.bin)
        {
            try
            {
                File.WriteAllText(GetFilePath<T>(sufix, format), value);
            }
            catch (Exception)
            {
            }
        }

        public void Delete<T>(FileFormat format = FileFormat.bin)
        {
            try
            {
                File.Delete(GetFilePath<T>(format));
            }
            catch (Exception)
            {
            }
        }

        public void Delete<T>(string sufix, FileFormat format = FileFormat.bin)
        {
            try
            {
                File.Delete(GetFilePath<T>(sufix, format));
            }
            catch (Exception)
            {
            }
        }

        #endregion

        private string GetFilePath<T>(FileFormat format)
        {
            var filename = typeof(T).Name;
            // For type Foo and FileFormat.dat this yields Foo.dat under the persistent data path.
            return Path.Combine(WritablePath, filename + formatSeperator + format);
        }

        private string GetFilePath<T>(string sufix, FileFormat format)
        {
            var filename = typeof(T).Name;
            // Type Foo, suffix 3 and bin give Foo_3.bin.
            return Path.Combine(WritablePath, filename + underscore + sufix + formatSeperator + format);
        }
    }
}
