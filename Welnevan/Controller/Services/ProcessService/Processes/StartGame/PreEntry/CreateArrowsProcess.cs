/*
 * Places an arrow tile on the view for each board field whose tile has a non-zero Arrow value, in
 * one Process call that then marks the process complete.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class CreateArrowsProcess : IProcess
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;

        private bool completed = false;

        public CreateArrowsProcess(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            // This loop assumes every field position in the level data has a tile, since GetTile's
            // result is used without a null check.
            foreach(var fieldData in Model.Data.Fields)
            {
                int arrow = Model.GetTile(fieldData.PositionX, fieldData.PositionY).Arrow;
                if(arrow != 0)
                {
                    // The arrow value itself is passed to AddTile together with the prefab, along
                    // with a fixed depth value.
                    View.TileCreator.AddTile("arrow/Arrow.prefab", arrow, 
                        new Point(fieldData.PositionX, fieldData.PositionY),
                        0.6001f);
                }
            }
            completed = true;
        }
    }
}
