/*
 * Contract for one grid cell. It has a read-only position, the field model standing on it, integer
 * markers for arrow, target, sign, barrier and stop, a roller flag, and blocked and empty queries.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Model
{
    public interface ITileModel: Destroyable
    {
        Utils.Point Position { get; }
            
        IFieldModel Model { get; set; }

        int Arrow { get; set; }
        
        int Target { get; set; }
        
        int Sign { get; set; }
        
        int Barrier { get; set; }

        int Stop { get; set; }
        
        bool Roller { get; set; }
        bool IsBlocked { get; }
        
        bool IsEmpty();
    }
}
