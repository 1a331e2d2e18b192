/*
 * Starts and finishes measurements named by MeasureType or by free string, and sets a
 * MeasureSource. Typed finishes take a result flag that defaults to true, while string finishes
 * take none.
 */
namespace Welnevan.Controller.Services.MeasureService
{
    public interface IMeasureService
    {
        void SetSource(MeasureSource value);
        void Start(MeasureType measureType);
        void Finish(MeasureType measureType, bool result = true);
        void Start(string measureType);
        void Finish(string measureType);
    }

    public enum MeasureSource
    {
        None,

        SplashLoader,
    }

    public enum MeasureType
    {
        Synchronize,
        
        DownloadVersion,

        DownloadSettings,

        DownloadCrud,

        DownloadMap,
        
        FacebookUpdater,
        
        RequestUpdater,

        DownloadDiscounts
    }
}
