/*
 * Tracks the remaining move count, starting from the level data, and pushes every change to the
 * view. Decrease also bumps the history's used-move count, and SaveMoves snapshots the count so
 * FinishCount can report it later.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.Game.Controller {
    public class MovesLeftController: IMovesLeftController {
        readonly IBoardView View;
        readonly IBoardModel Model;

        int count;
        int finishCount;

        public int Count {
            get { return count; }
        }

        public int FinishCount {
            // Reports the larger of the saved and current counts; for example, saved 5 and current
            // 3 give 5, while saved 2 and current 4 give 4.
            get { return count <= finishCount ? finishCount : count; }
        }

        public MovesLeftController(IBoardView view, IBoardModel model) {
            View = view;
            Model = model;
            count = model.Data.Moves;
        }

        public bool HasMoreMoves() {
            return count > 0;
        }

        public void SaveMoves() {
            finishCount = count;
            Model.HistoryModel.SaveMovesUsed();
        }

        public void Decrease() {
            // There is no lower bound here; HasMoreMoves only reports whether count is above zero.
            count--;
            Model.HistoryModel.MovesUsed++;
            UpdateGuiMovesLeft();
        }

        public void AddMoves(int value) {
            count += value;
            UpdateGuiMovesLeft();
        }

        void UpdateGuiMovesLeft() {
            View.SetMovesLeft(count);
        }
    }
}
