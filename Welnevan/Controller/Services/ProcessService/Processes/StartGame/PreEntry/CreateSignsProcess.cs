/*
 * Places a sign tile on every field whose board tile carries a non-zero sign value, passing that
 * value and the field position to the view's tile creator. Board tiles must already exist, since
 * each field's tile is read through the model.
 */
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class CreateSignsProcess : IProcess
    {
        private readonly Game.Model.IBoardModel Model;
        private readonly Game.View.IBoardView View;

        private bool completed;

        public CreateSignsProcess(Game.Model.IBoardModel model, Game.View.IBoardView view)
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
            foreach (Model.Game.Board.FieldData data in Model.Data.Fields)
            {
                int sign = Model.GetTile(data.PositionX, data.PositionY).Sign;

                if (sign != 0)
                {
                    View.TileCreator.AddTile("sign/sign.prefab", sign, new Utils.Point(data.PositionX, data.PositionY), 0.6403f);
                }
            }
            completed = true;
        }
    }
}
