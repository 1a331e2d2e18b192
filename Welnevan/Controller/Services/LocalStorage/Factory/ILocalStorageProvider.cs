/*
 * File storage selected by a type parameter T, an optional suffix and a file format that defaults
 * to bin. It offers existence checks, loading and saving of string contents, and deletion, with
 * WritablePath exposed.
 */
namespace Welnevan.Controller.Services.LocalStorage.Factory
{
    public enum FileFormat
    {
        dat,
        json,
        bin
    }

    public interface ILocalStorageProvider
    {
        string WritablePath { get; }

        #region Does exist.

        /// <summary>
        /// Only strings are passed in and out, so T serves purely to select the entry.
        /// </summary>
        bool DoesExist<T>(FileFormat format = FileFormat.bin);

        bool DoesExist<T>(string sufix, FileFormat format = FileFormat.bin);

        #endregion

        #region Load

        string Load<T>(FileFormat format = FileFormat.bin);

        string Load<T>(string sufix, FileFormat format = FileFormat.bin);

        #endregion

        #region Save

        void Save<T>(string value, FileFormat format = FileFormat.bin);

        void Save<T>(string value, string sufix, FileFormat format = FileFormat.bin);

        #endregion

        #region Delete

        void Delete<T>(FileFormat format = FileFormat.bin);

        void Delete<T>(string sufix, FileFormat format = FileFormat.bin);

        #endregion
    }
}
