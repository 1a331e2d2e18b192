/*
 * Tram wagon rules: always three wagons using the tram wagon asset.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public class TramMoveHelper : RailVehicleMoveHelper
    {
        protected override int Wagons { get { return 3; }} 
        protected override string WagonPrefab { get { return "tramWagon/TramWagon.prefab"; } }
        
        public TramMoveHelper(IBoardModel model, IBoardView view) : base(model, view)
        {
            
        }
    }
}
