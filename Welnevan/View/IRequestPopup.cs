/*
 * Declares a popup that receives clicks identified by a string id.
 */
namespace Welnevan.View
{
    public interface IRequestPopup
    {
        void Clicked(string id);
    }
}
