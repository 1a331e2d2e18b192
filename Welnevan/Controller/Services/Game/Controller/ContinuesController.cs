/*
 * Hands out continues packs in order of position and applies them. AddMoves grants the configured
 * continue moves, counts the use in Index and flags it in history. BuyContinuesPack also deducts
 * the pack's cost and advances PaidIndex, and PaidIndex alone selects the pack offered next.
 */
using System.Collections.Generic;
using System.Linq;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class ContinuesController : IContinuesController
    {
        private readonly IBoardModel Model;
        private readonly List<ContinuesPack> continuesList;
        private readonly List<ExtendedContinuesPack> extendedContinuesList;

        public bool CanBuyContinuesPack { get; set; }
        public int Index { get; set; }
        public int PaidIndex { get; set; }

        public ContinuesController(IBoardModel model)
        {
            this.Model = model;
            // Packs can be bought only when the board's target is not empty.
            CanBuyContinuesPack = !model.Target.isEmpty();
            continuesList = model.SettingsService.GetContinuesPacks().ToList();
            continuesList.Sort(ContinuesPack.SortByPosition);
            extendedContinuesList = model.SettingsService.GetExtendedContinuesPacks();
            extendedContinuesList.Sort(ContinuesPack.SortByPosition);
        }

        public ContinuesPack GetContinuesPack()
        {
            // PaidIndex is clamped to the last pack, so with three packs and PaidIndex 5 the third
            // pack is offered again. An empty list gives index -1 here.
            return continuesList[System.Math.Min(PaidIndex, continuesList.Count - 1)];
        }

        public ExtendedContinuesPack GetExtendedContinuesPack()
        {
            return extendedContinuesList[System.Math.Min(PaidIndex, extendedContinuesList.Count - 1)];
        }

        public void BuyContinuesPack(ContinuesPack pack)
        {
            AddMoves();
            Model.GameStateService.SetCoinsAndSynchronize(Model.GameStateService.GameState.stats.coins - pack.cost);

            PaidIndex++;
        }

        public void AddMoves()
        {
            Model.MovesLeftController.AddMoves(Model.SettingsService.GetParameters().continuesMoves);
            Index++;
            Model.HistoryModel.ContinuesPackUsed = true;
        }
    }
}
