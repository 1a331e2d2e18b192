namespace Welnevan.CarEditor.Services.Converter
{
    public static class ConverterUtils
    {
        /// <summary>The board data format this game reads; the editor's fixer brings boards of format 2 up to 3.</summary>
        public const int CURRENT_CONVERSION = 3;

        /// <summary>
        /// Same value as CURRENT_CONVERSION, for callers that take a method rather than the
        /// constant.
        /// </summary>
        public static int GetConversion()
        {
            return CURRENT_CONVERSION;
        }
    }
}
