/*
 * Groups settable game state under one rewind contract: score and progress, board data and history
 * model, the color controller, the last car and a continues index.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Model.Game.Rewind {
    public interface IRewindModel {
        int Score { get; set; }
        ProgressModel Progress { get; set; }
        Car LastCar { get; set; }
        IColorController ColorController { get; set; }
        IGameHistoryModel HistoryModel { get; set; }
        BoardData Board { get; set; }
        int ContinuesIndex { get; set; }
    }
}
