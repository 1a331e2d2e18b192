/*
 * Train wagon rules: the number of wagons comes from the level target's parameter, and each uses
 * the train wagon asset.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public class TrainMoveHelper : RailVehicleMoveHelper
    {
        protected override int Wagons { get { return Model.Data.Target.parameter; }} 
        protected override string WagonPrefab { get { return "trainWagon/TrainWagon.prefab"; } }
        
        public TrainMoveHelper(IBoardModel model, IBoardView view) : base(model, view)
        {
            
        }
    }
}
