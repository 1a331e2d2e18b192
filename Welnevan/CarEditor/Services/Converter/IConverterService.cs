namespace Welnevan.CarEditor.Services.Converter
{
    /// <summary>The editor's import: shows or hides the edited board's data as text (the "Pokaz import" button).</summary>
    public interface IConverterService
    {
        /// <summary>
        /// A toggle: each call either opens the panel or closes it and imports its text.
        /// </summary>
        void GetData();
    }
}
