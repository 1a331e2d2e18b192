/*
 * Builds the ordered queues of processes that start a board. There are four entry points: a single
 * board with a tutorial popup, a regular single board, the start of a multi-board ("complex")
 * game, and the move to the next board of a complex game. Every queue begins with or includes a
 * shared pre-entry part, which covers the preloader, view setup, scene object creation, color and
 * direction randomization, controllers, behaviours and gatekeeper. The variants then differ in
 * loading, entry animation, GUI and tutorial steps. The Queue is FIFO, so enqueue order is the
 * order a consumer dequeues the processes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.ProcessService.Processes;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry;
using Welnevan.Model.Tutorial;

namespace Welnevan.Controller.Services.ProcessService
{
    public class CarProcessProvider : IProcessProvider
    {
        /// <summary>
        /// Shared by every builder method; several processes receive it directly and others are
        /// given values read from it while the queue is built.
        /// </summary>
        private readonly ICarServices Services;

        public CarProcessProvider(ICarServices services)
        {
            Services = services;
        }

        /// <summary>
        /// Takes the popup path when the tutorial service returns popup data for this board id, and
        /// the regular path otherwise.
        /// </summary>
        public Queue<IProcess> GetStartGameProcesses(IBoardModel model, IBoardView view)
        {
            if (IsTutorialWindow(model.Data.Id))
            {
                return GetTutorialPopupProcesses(model, view);
            }
            return GetProcesses(model, view);
        }

        /// <summary>
        /// Popup path: there is no TutorialModeProcess, entry animation, GUI banner or target
        /// animation, and field views come from CreateFieldsViewsProcess instead of the animated
        /// variant. TutorialProcess, which shows the popup, comes right after the loader.
        /// </summary>
        private Queue<IProcess> GetTutorialPopupProcesses(IBoardModel model, IBoardView view)
        {
            Queue<IProcess> processes = new Queue<IProcess>();
            processes.Enqueue(new InitGuiProcess(model, view));
            EnqueueBasePreProcesses(model, view, processes, 0);
            processes.Enqueue(new CreateFieldsViewsProcess(model, view));
            processes.Enqueue(new LoaderProcess(Services));
            processes.Enqueue(new TutorialProcess(view, model, Services));
            return processes;
        }

        /// <summary>
        /// Regular path: after the shared pre-entry part come tutorial mode, loading, entry
        /// animation, animated field views, the GUI banner, the target animation and finally the
        /// tutorial step.
        /// </summary>
        private Queue<IProcess> GetProcesses(IBoardModel model, IBoardView view)
        {
            Queue<IProcess> processes = new Queue<IProcess>();
            processes.Enqueue(new InitGuiProcess(model, view));
            EnqueueBasePreProcesses(model, view, processes, 0);
            processes.Enqueue(new TutorialModeProcess(Services, model));
            processes.Enqueue(new LoaderProcess(Services));
            processes.Enqueue(new AnimateEntryProcess(Services));
            processes.Enqueue(new CreateAndAnimateFieldViewsProcess(model, view));
            processes.Enqueue(new GuiProcess(view, model, Services.ViewService.CarView));
            processes.Enqueue(new AnimateTargetProcess(view, model));
            processes.Enqueue(new TutorialProcess(view, model, Services));
            return processes;
        }

        /// <summary>
        /// Only the first model and view pair gets the full shared pre-entry part. Boards 1 to
        /// Count-1 get only the creation steps, each tagged with its own index. With three models
        /// that is the full part for index 0, then creation steps for indexes 1 and 2. Both lists
        /// must be non-empty, and views needs at least as many entries as models, or indexing
        /// throws.
        /// </summary>
        public Queue<IProcess> GetStartComplexGameProcesses(List<IBoardModel> models, List<IBoardView> views)
        {
            Queue<IProcess> processes = new Queue<IProcess>();
            processes.Enqueue(new ComplexInitGuiProcess(models, views[0]));
            EnqueueBasePreProcesses(models[0], views[0], processes, 0);
            for (int i = 1; i < models.Count; i++)
            {
                EnqueueBasePreCreationProcesses(processes, models[i], views[i], i);
            }
            processes.Enqueue(new TutorialModeProcess(Services, models[0]));
            processes.Enqueue(new LoaderProcess(Services));
            // Gives the entry animation the board count and whether the first board has tutorial
            // data.
            processes.Enqueue(new ComplexAnimateEntryProcess(Services, models.Count, models[0].Data.Tutorial != null));
            processes.Enqueue(new CreateAndAnimateFieldViewsProcess(models[0], views[0]));
            processes.Enqueue(new GuiProcess(views[0], models[0], Services.ViewService.CarView));
            processes.Enqueue(new AnimateTargetProcess(views[0], models[0]));
            processes.Enqueue(new TutorialProcess(views[0], models[0], Services));
            return processes;
        }

        /// <summary>
        /// Builds the queue for a later board of a complex game. It runs no creation steps and no
        /// preloader. It randomizes, builds controllers, behaviours and gatekeeper for this model,
        /// carries state over via ComplexNextProcess, and ends with a finish check.
        /// </summary>
        public Queue<IProcess> GetNextComplexGameProcesses(IBoardModel model, IBoardView view)
        {
            Queue<IProcess> processes = new Queue<IProcess>();
            // Without tutorial data the predefined colors are one id: the color the current game
            // model's color controller returns now. GetPredefinedColors returns null in the same
            // case.
            Collection<int> predefinedColors = model.Data.Tutorial == null ? new Collection<int>{Services.GameService.Model.ColorController.Get().Id} : model.Data.Tutorial.PredefinedColors;
            processes.Enqueue(new ComplexNextPrepareProcess(Services, model, view));
            EnqueueRandomProcesses(model, processes);
            processes.Enqueue(new CreateControllersProcess(Services, model, view, Services.GameService.Seeds.Car, Services.GameService.Board, predefinedColors));
            processes.Enqueue(new BehavioursProcess(model));
            processes.Enqueue(new GatekeeperProcess(Services, model));
            processes.Enqueue(new ComplexNextAnimateProcess(Services));
            processes.Enqueue(new CreateAndAnimateFieldViewsProcess(model, view));
            // The current game model is passed as the previous model, so its score, boosts and
            // continues carry over to this board.
            processes.Enqueue(new ComplexNextProcess(view, model, Services.GameService.Model));
            processes.Enqueue(new AnimateTargetProcess(view, model));
            processes.Enqueue(new TutorialProcess(view, model, Services));
            processes.Enqueue(new ComplexNextCheckFinishProcess(model));
            return processes;
        }

        /// <summary>
        /// Shared pre-entry part. The index is 0 in every call shown here. Randomization is
        /// enqueued after the creation steps and before the controllers are built.
        /// </summary>
        private void EnqueueBasePreProcesses(IBoardModel model, IBoardView view, Queue<IProcess> processes, int index)
        {
            processes.Enqueue(new PreLoaderProcess(Services));
            processes.Enqueue(new SetupViewProcess(view, IsHard()));
            EnqueueBasePreCreationProcesses(processes, model, view, index);
            EnqueueRandomProcesses(model, processes);
            processes.Enqueue(new CreateControllersProcess(Services, model, view, Services.GameService.Seeds.Car, Services.GameService.Board, GetPredefinedColors(model)));
            processes.Enqueue(new BehavioursProcess(model));
            processes.Enqueue(new GatekeeperProcess(Services, model));
        }

        private void EnqueueBasePreCreationProcesses(Queue<IProcess> processes, IBoardModel model, IBoardView view, int index)
        {
            processes.Enqueue(new CreateBackgroundProcess(Services, model, view, index));
            processes.Enqueue(new CreateArrowsProcess(model, view));
            processes.Enqueue(new CreateSignsProcess(model, view));
            processes.Enqueue(new CreateStopProcess(model, view));
            processes.Enqueue(new CreateFieldModelsProcess(model));
            processes.Enqueue(new CreateTargetProcess(model, view));
            processes.Enqueue(new CreateBlockersProcess(model, view));
            processes.Enqueue(new SpecialRulesProcess(model));
            processes.Enqueue(new Processes.StartGame.PreEntry.TargetProcess(model));
        }

        /// <summary>
        /// Difficulty comes from the level service for the play service's current position and is
        /// passed to the view setup.
        /// </summary>
        private bool IsHard()
        {
            return Services.LevelService.IsHard(Services.PlayService.Position);
        }

        private bool IsTutorialWindow(int boardId)
        {
            return Services.TutorialService.GetTutorialPopupData(boardId) != null;
        }

        /// <summary>
        /// Returns null when the board has no tutorial data. The complex-next path substitutes a
        /// single current color instead.
        /// </summary>
        private Collection<int> GetPredefinedColors(IBoardModel model)
        {
            if (model.Data.Tutorial == null)
            {
                return null;
            }
            return model.Data.Tutorial.PredefinedColors;
        }

        /// <summary>
        /// A board seed of at most three characters is parsed as an integer level id, which drives
        /// separate color and direction randomization. For example, "42" gives levelId 42. Longer
        /// seeds such as "1234" go whole to CarColorAndDirectionProcess. A short seed that is not
        /// numeric makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        private void EnqueueRandomProcesses(IBoardModel model, Queue<IProcess> processes)
        {
            string levelSeed = Services.GameService.Seeds.Board;
            if (levelSeed.Length <= 3)
            {
                int levelId = Convert.ToInt32(levelSeed);
                processes.Enqueue(new RandomizeColorProcess(model, levelId));
                processes.Enqueue(new RandomizeDirectionProcess(model, levelId));
            }
            else
            {
                processes.Enqueue(new CarColorAndDirectionProcess(model, Services.GameService.Seeds.Board));
            }
        }
    }
}
