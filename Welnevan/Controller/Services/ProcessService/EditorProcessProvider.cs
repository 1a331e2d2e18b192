/*
 * Builds the ordered queue of start-game processes for the editor; ProcessService runs them front
 * to back. The sequence creates the GUI and board elements, plays the entry animation, and applies
 * rules and target. It then randomizes car colors and directions from the board seed, builds field
 * views, controllers, behaviours and GUI, and ends with target animation and EditorProcess.
 * Multi-board games are not supported here.
 */
using System.Collections.Generic;
using Welnevan.CarEditor.Services;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.ProcessService.Processes;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry;

namespace Welnevan.Controller.Services.ProcessService {
    public class EditorProcessProvider : IProcessProvider {
        private readonly IEditorServices Services;

        public EditorProcessProvider(IEditorServices services) {
            Services = services;
        }

        #region IProcessProvider Implementation

        /// <summary>
        /// Queue order is execution order, because ProcessService runs only the front process until
        /// it completes.
        /// </summary>
        public Queue<IProcess> GetStartGameProcesses(IBoardModel model, IBoardView view) {
            Queue<IProcess> processes = new Queue<IProcess>();
            processes.Enqueue(new PreLoaderProcess(Services));
            processes.Enqueue(new InitGuiProcess(model, view));
            processes.Enqueue(new CreateBackgroundProcess(Services, model, view, 0));
            processes.Enqueue(new CreateArrowsProcess(model, view));
            processes.Enqueue(new CreateSignsProcess(model, view));
            processes.Enqueue(new CreateStopProcess(model, view));
            processes.Enqueue(new CreateFieldModelsProcess(model));
            processes.Enqueue(new CreateTargetProcess(model, view));
            processes.Enqueue(new CreateBlockersProcess(model, view));

            processes.Enqueue(new AnimateEntryProcess(Services));

            processes.Enqueue(new SpecialRulesProcess(model));
            processes.Enqueue(new TargetProcess(model));
            // Randomization comes after rules and target setup and before field views are created
            // and animated.
            EnqueueRandomProcesses(model, processes);
            processes.Enqueue(new CreateAndAnimateFieldViewsProcess(model, view));
            processes.Enqueue(new CreateControllersProcess(Services, model, view,
                    Services.GameService.Seeds.Car, Services.GameService.Board, null));
            processes.Enqueue(new BehavioursProcess(model));
            processes.Enqueue(new GuiProcess(view, model, Services.ViewService.CarView));
            processes.Enqueue(new AnimateTargetProcess(view, model));
            // Queued last, so it runs after the target animation.
            processes.Enqueue(new EditorProcess(view, model));

            return processes;
        }

        public Queue<IProcess> GetStartComplexGameProcesses(List<IBoardModel> models, List<IBoardView> views) {
            // Only single-board games are supported in the editor; both multi-board methods throw.
            throw new System.NotSupportedException();
        }

        public Queue<IProcess> GetNextComplexGameProcesses(IBoardModel model, IBoardView view) {
            throw new System.NotSupportedException();
        }

        #endregion

        private void EnqueueRandomProcesses(IBoardModel model, Queue<IProcess> processes) {
            string boardSeed = Services.GameService.Seeds.Board;
            int boardSeedValue;

            // A seed of up to three characters is parsed as a number; "42" gives 42, which drives
            // separate color and direction passes. A longer seed goes whole to
            // CarColorAndDirectionProcess. A short non-numeric seed makes Convert.ToInt32 throw a
            // FormatException.
            if (boardSeed.Length <= 3) {
                boardSeedValue = System.Convert.ToInt32(boardSeed);
                processes.Enqueue(new RandomizeColorProcess(model, boardSeedValue));
                processes.Enqueue(new RandomizeDirectionProcess(model, boardSeedValue));
                return;
            }

            processes.Enqueue(new CarColorAndDirectionProcess(model, Services.GameService.Seeds.Board));
        }
    }
}
