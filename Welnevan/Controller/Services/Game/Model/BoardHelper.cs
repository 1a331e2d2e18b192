/*
 * Carries a single Roller flag; BoardModel creates one instance per board and exposes it as
 * Helper.
 */
namespace Welnevan.Controller.Services.Game.Model
{
    public class BoardHelper
    {
        public bool Roller;
    }
}
