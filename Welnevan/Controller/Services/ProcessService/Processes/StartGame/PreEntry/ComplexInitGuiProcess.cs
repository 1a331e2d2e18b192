/*
 * Works out the total GUI progress for a level built from several boards. It reuses
 * InitGuiProcess, set up with the first board. For train or tram targets, the total is the number
 * of boards. Otherwise it is the sum of every board's target parameter.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class ComplexInitGuiProcess : InitGuiProcess
    {
        private readonly List<IBoardModel> Models;

        /// <summary>
        /// The list must hold at least one board, because the first one is passed to the base
        /// class.
        /// </summary>
        public ComplexInitGuiProcess(List<IBoardModel> models, IBoardView view) : base(models[0], view)
        {
            Models = models;
        }

        protected override int GetTotalProgress()
        {
            // Only the first board's target type is checked, and that choice applies to all
            // boards.
            if(Models[0].Target.isTrain() || Models[0].Target.isTram())
            {
                return Models.Count;
            }
            else
            {
                var sum = 0;
                // For example, three boards with parameters 5, 3 and 2 give a total of 10.
                Models.ForEach((model) => sum += model.Data.Target.parameter);
                return sum;
            }
        }
    }
}
