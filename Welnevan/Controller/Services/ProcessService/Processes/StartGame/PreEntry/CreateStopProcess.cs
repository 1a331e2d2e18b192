/*
 * Adds stop markers to the view for level fields: a stop value of 2 places the blockade sprite, 1
 * places the sleep sprite, and any other value adds nothing.
 */
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class CreateStopProcess : IProcess
    {
        private readonly Game.Model.IBoardModel Model;
        private readonly Game.View.IBoardView View;
        private bool completed;

        public CreateStopProcess(Game.Model.IBoardModel model, Game.View.IBoardView view)
        {
            this.Model = model;
            this.View = view;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            // Every field entry is checked, whatever its type, because only the stop value is
            // read.
            foreach (Model.Game.Board.FieldData data in Model.Data.Fields)
            {
                if (data.stop == 2)
                {
                    View.TileCreator.AddTile(SpriteUtils.STOP_BLOCKADE, new Utils.Point(data.PositionX, data.PositionY), 0.6503f);
                }
                else if (data.stop == 1)
                {
                    View.TileCreator.AddTile(SpriteUtils.STOP_SLEEP, new Utils.Point(data.PositionX, data.PositionY), 0.6503f);
                }
            }
            completed = true;
        }
    }
}
