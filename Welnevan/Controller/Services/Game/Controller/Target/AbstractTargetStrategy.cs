using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model.Game;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// Counts the targets of a level: the total is the board's target parameter, the current value is raised by
    /// the fly animation of a reached target (FlyAnimationController) or by <see cref="SetProgress"/>.
    /// </summary>
    public abstract class AbstractTargetStrategy : ITargetStrategy
    {
        protected readonly IBoardModel Model;
        protected readonly IBoardView View;

        public ProgressModel Progress { get; set; }

        protected AbstractTargetStrategy(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            // GetTotal runs from the base constructor. An override must not rely on fields that
            // the subclass constructor sets.
            Progress = new ProgressModel(0, GetTotal());
        }

        public virtual void Init()
        {
        }

        public virtual bool Check()
        {
            return false;
        }

        public virtual bool IsComplete()
        {
            // A total of 0 counts as complete from the start.
            return Progress.Current >= Progress.Total;
        }

        public string GetResult()
        {
            // For example, "3/10".
            return Progress.Current + "/" + Progress.Total;
        }

        public void SetProgress(int current)
        {
            // The value is clamped to [0, Total]. For example, 12 with a total of 10 is stored and
            // shown as 10.
            Progress.Current = Mathf.Clamp(current, 0, Progress.Total);
            View.GuiView.UpdateProgress(Progress.Current);
        }

        public virtual void Destroy()
        {
        }

        protected virtual int GetTotal()
        {
            return Model.Data.Target.parameter;
        }
    }
}
