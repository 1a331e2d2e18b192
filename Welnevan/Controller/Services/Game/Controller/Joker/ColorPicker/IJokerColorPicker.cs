/*
 * Declares picking a color string for a given joker field.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.Controller.Joker.ColorPicker
{
    public interface IJokerColorPicker
    {
        string Pick(IFieldModel joker);
    }
}
