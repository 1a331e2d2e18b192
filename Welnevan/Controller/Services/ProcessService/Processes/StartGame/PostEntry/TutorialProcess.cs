/*
 * Final step of every start queue, and in the next-board queue it is followed only by the finish
 * check. It runs the window spawner first, and when the spawner calls back it attaches tutorial
 * behaviours, refreshes idle animations and starts game music. Completion waits for that callback,
 * which happens inside the first Process call when there is no popup.
 */
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Tutorial;
using Welnevan.Model.Tutorial;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry
{
    public class TutorialProcess : IProcess
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        private bool completed;
        /// <summary>
        /// Both are settable, so either collaborator can be replaced after construction.
        /// </summary>
        public ITutorialBehaviourAttacher BehaviourAttacher { get; set; }
        public ITutorialWindowSpawner WindowSpawner { get; set; }

        private bool firstEnter = true;

        public TutorialProcess(IBoardView view, IBoardModel model, ICarServices services)
        {
            Model = model;
            View = view;
            WindowSpawner = new TutorialWindowSpawner(view, model, services);
            BehaviourAttacher = new TutorialBehaviourAttacher(view, model, services);
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            // The spawner is started once, and any later Process calls while a popup is open do
            // nothing.
            if (firstEnter)
            {
                WindowSpawner.SpawnIfShould(OnSpawnerFinished);
            }
            firstEnter = false;
        }

        private void OnSpawnerFinished()
        {
            // Behaviours are attached only after the popup, if there is one, has closed.
            BehaviourAttacher.AttachIfShould();
            Model.IdleAnimationController.Refresh();
            View.AudioService.MusicPlayer.Play(MusicType.Game, 0);
            completed = true;
        }
    }
}
