/*
 * Declares a splash animation for a joker field that uses an asset string.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.Controller.Joker.SplashHelper
{
    public interface ISplashHelper
    {
        void Animate(IFieldModel jokerField, string asset);
    }
}
