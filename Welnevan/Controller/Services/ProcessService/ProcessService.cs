/*
 * Runs a provider's process queue one process at a time, driven by a per-frame tween. Each tick
 * calls Process on the front entry and removes it once it reports complete, so one process may
 * span many frames. When the queue is empty, the finish callback runs and the tween is removed.
 * The three start methods differ only in which provider queue they take.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.ProcessService.Processes;
using Welnevan.Controller.Services.TweenService;

namespace Welnevan.Controller.Services.ProcessService {
    public class ProcessService : IProcessService {
        private readonly IApplicationServices Services;
        private readonly IProcessProvider Provider;

        private Action onFinished;
        private ITween updateTween;

        private Queue<IProcess> processes;

        public Queue<IProcess> Processes {
            get { return processes; }
        }

        public ProcessService(IApplicationServices services, IProcessProvider provider) {
            Services = services;
            Provider = provider;
        }

        #region IProcessService Implementation

        public void StartGameProcess(IBoardModel model, IBoardView view, Action onProcessFinish) {
            processes = Provider.GetStartGameProcesses(model, view);

            onFinished = onProcessFinish;
            updateTween = Services.TweenService.DummyUpdate(-1, Update);
        }

        public void StartComplexGameProcess(List<IBoardModel> models, List<IBoardView> views, Action onProcessFinish) {
            processes = Provider.GetStartComplexGameProcesses(models, views);

            onFinished = onProcessFinish;
            updateTween = Services.TweenService.DummyUpdate(-1, Update);
        }

        public void ContinueComplexProcess(IBoardModel model, IBoardView view, Action onProcessFinish) {
            processes = Provider.GetNextComplexGameProcesses(model, view);

            onFinished = onProcessFinish;
            updateTween = Services.TweenService.DummyUpdate(-1, Update);
        }

        #endregion

        /// <summary>
        /// The empty check comes first, so an empty queue finishes on the first tick without
        /// running anything.
        /// </summary>
        private void Update(float deltaTime) {
            if (IsFinished()) {
                Finish();
                return;
            }

            RunCurrent();
        }

        private void RunCurrent() {
            // Peek leaves the process at the front, so it is called again each tick until
            // IsComplete is true.
            IProcess process = processes.Peek();

            process.Process();
            RemoveIfFinished(process);
        }

        private void RemoveIfFinished(IProcess process) {
            if (process.IsComplete()) {
                // The next process starts on the following tick, not this one.
                processes.Dequeue();
            }
        }

        private void Finish() {
            // The callback runs before the tween is removed.
            onFinished();
            Services.TweenService.Remove(updateTween);
            updateTween = null;
        }

        private bool IsFinished() {
            return processes.Count == 0;
        }
    }
}
