/*
 * Wraps the base storage service so values are stored as JSON, compressed and then Base64-encoded
 * in a .bin entry, while older .dat entries holding XorCipher-encrypted JSON can still be read.
 * Reading a .dat entry migrates it: the value is parsed, the .dat entry is deleted and the value
 * is saved again in the .bin format, so later loads take the .bin branch. The suffix overloads
 * follow the same steps and pass the suffix through to the provider.
 */
using System;
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.LocalStorage
{
    public class CarLocalStorageService : LocalStorageService
    {
        #region ILocalStorageService implementation

        public override bool DoesExist<T>()
        {
            // Either format counts as present, so a value held only in the older .dat form still
            // reports true and can then be loaded and migrated.
            return  Provider.DoesExist<T>(Factory.FileFormat.bin) 
                || Provider.DoesExist<T>(Factory.FileFormat.dat);
        }

        public override bool DoesExist<T>(string sufix)
        {
            return  Provider.DoesExist<T>(sufix, Factory.FileFormat.bin)
                || Provider.DoesExist<T>(sufix, Factory.FileFormat.dat);
        }
        public override T Load<T>()
        {
            if (Provider.DoesExist<T>(Factory.FileFormat.bin))
            {
                // Reverses Save: Base64 text back to bytes, decompressed with the same 1024
                // argument used when compressing, then parsed as JSON.
                return JSON.Parse<T>(Convert.FromBase64String(Provider.Load<T>(Factory.FileFormat.bin)).Decompress(1024));
            }
            else
            {
                // This branch is taken whenever no .bin entry exists. The .dat entry is deleted
                // before the re-save, so after this call only the .bin form remains.
                var loaded = JSON.Parse<T>(XorCipher.Decrypt(Provider.Load<T>(Factory.FileFormat.dat)));
                Provider.Delete<T>(Factory.FileFormat.dat);
                Save<T>(loaded);
                return loaded;
            }
        }

        public override T Load<T>(string sufix)
        {
            if (Provider.DoesExist<T>(sufix, Factory.FileFormat.bin))
            {
                return JSON.Parse<T>(Convert.FromBase64String(Provider.Load<T>(sufix, Factory.FileFormat.bin)).Decompress(1024));
            }
            else
            {
                var loaded = JSON.Parse<T>(XorCipher.Decrypt(Provider.Load<T>(sufix, Factory.FileFormat.dat)));
                Provider.Delete<T>(sufix, Factory.FileFormat.dat);
                Save<T>(loaded, sufix);
                return loaded;
            }
        }

        public override void Save<T>(T value)
        {
            Provider.Save<T>(Convert.ToBase64String(JSON.Stringify(value, false).Compress(1024)), Factory.FileFormat.bin);
        }

        /// <summary>
        /// Stores an already serialized string: it is compressed and encoded but not passed through
        /// JSON.Stringify, so it must be JSON text for Load to parse it back.
        /// </summary>
        public override void Save<T>(string value)
        {
            Provider.Save<T>(Convert.ToBase64String(value.Compress(1024)), Factory.FileFormat.bin);
        }

        public override void Save<T>(T value, string sufix)
        {
            Provider.Save<T>(Convert.ToBase64String(JSON.Stringify(value, false).Compress(1024)), sufix, Factory.FileFormat.bin);
        }

        #endregion
    }
}
