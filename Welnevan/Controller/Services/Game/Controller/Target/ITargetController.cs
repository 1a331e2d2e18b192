/*
 * Declares target tracking with a settable ITargetStrategy, a ProgressModel, completion checks, a
 * string result, and setting the current progress by int.
 */
using Welnevan.Model.Game;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Target
{
    public interface ITargetController :Destroyable, Initializable
    {
        ITargetStrategy Strategy { get; set; }
        ProgressModel Progress { get; }
        bool Check();
        bool IsComplete();
        string GetResult();
        void SetProgress(int current);
    }
}
