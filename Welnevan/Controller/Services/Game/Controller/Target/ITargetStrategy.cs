/*
 * Contract for an object that holds a ProgressModel, can be checked, tested for completion and
 * asked for a result string, and can be given a current progress value.
 */
using Welnevan.Model.Game;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Target
{
    public interface ITargetStrategy : Destroyable, Initializable
    {
        ProgressModel Progress { get; set; }

        bool Check();

        bool IsComplete();

        string GetResult();

        void SetProgress(int current);
    }
}
