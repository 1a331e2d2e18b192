/*
 * Typed storage holding a replaceable ILocalStorageProvider. It checks, loads and saves values of
 * type T, with an optional suffix.
 */
using Welnevan.Controller.Services.LocalStorage.Factory;

namespace Welnevan.Controller.Services.LocalStorage
{
    public interface ILocalStorageService
    {
        ILocalStorageProvider Provider { get; set; }

        #region Does exist.

        bool DoesExist<T>();

        bool DoesExist<T>(string sufix);

        #endregion

        #region Load

        T Load<T>();

        T Load<T>(string sufix);

        #endregion

        #region Save

        void Save<T>(T value);

        /// <summary>
        /// This Save overload takes a string instead of a T, while T still selects the entry.
        /// </summary>
        void Save<T>(string value);
        
        void Save<T>(T value, string sufix);

        #endregion
    }
}
