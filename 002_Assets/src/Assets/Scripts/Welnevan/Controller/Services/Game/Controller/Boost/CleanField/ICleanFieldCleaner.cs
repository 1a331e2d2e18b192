
namespace Welnevan.Controller.Services.Game.Controller.Boost.CleanField
{
    public interface ICleanFieldCleaner : Initializable
    {
        bool CanClean(Utils.Point point);
        void Clean(Utils.Point point);
    }
}
