/*
 * Mutable property bag grouping score, progress, last car, color controller, history, continue
 * index and board data behind IRewindModel; it has no logic of its own.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Model.Game.Rewind
{
    public class RewindModel : IRewindModel
    {
        public int Score { get; set; }
        public ProgressModel Progress { get; set; }
        public Car LastCar { get; set; }
        public IColorController ColorController { get; set; }
        public IGameHistoryModel HistoryModel { get; set; }
        public int ContinuesIndex { get; set; }
        public BoardData Board { get; set; }
    }
}
