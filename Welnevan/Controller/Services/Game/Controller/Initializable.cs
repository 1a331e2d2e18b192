/*
 * Declares a parameterless Init that several controller interfaces here extend.
 */
namespace Welnevan.Controller.Services.Game.Controller
{
    public interface Initializable
    {
        void Init();
    }
}
