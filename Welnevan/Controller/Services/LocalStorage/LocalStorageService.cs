/*
 * Base storage service that stores values as uncompressed JSON text in .bin entries, through a
 * provider chosen by LocalStorageFactory. Every member is virtual, so a subclass can change the
 * encoding while keeping the same calls. Entries written here and entries written by such a
 * subclass share the .bin name but not the format.
 */
using Welnevan.Controller.Services.LocalStorage.Factory;

namespace Welnevan.Controller.Services.LocalStorage
{
    public class LocalStorageService : ILocalStorageService
    {
        public ILocalStorageProvider Provider { get; set; }

        public LocalStorageService()
        {
            // The factory picks the provider at construction; the setter allows it to be replaced
            // afterwards.
            Provider = LocalStorageFactory.CreateProvider();
        }

        #region ILocalStorageService implementation

        public virtual bool DoesExist<T>()
        {
            return Provider.DoesExist<T>(Factory.FileFormat.bin);
        }

        public virtual bool DoesExist<T>(string sufix)
        {
            return Provider.DoesExist<T>(sufix, Factory.FileFormat.bin);
        }

        public virtual T Load<T>()
        {
            // Parses whatever the provider returns; the file providers return an empty string when
            // the read fails.
            return JSON.Parse<T>(Provider.Load<T>(Factory.FileFormat.bin));
        }

        public virtual T Load<T>(string sufix)
        {
            return JSON.Parse<T>(Provider.Load<T>(sufix, Factory.FileFormat.bin));
        }

        public virtual void Save<T>(T value)
        {
            Provider.Save<T>(JSON.Stringify(value, false), Factory.FileFormat.bin);
        }

        public virtual void Save<T>(string value)
        {
            Provider.Save<T>(value, Factory.FileFormat.bin);
        }

        public virtual void Save<T>(T value, string sufix)
        {
            Provider.Save<T>(JSON.Stringify(value, false), sufix, Factory.FileFormat.bin);
        }

        #endregion
    }
}
