/*
 * A step with Process to run it and IsComplete to check whether it has finished.
 */
namespace Welnevan.Controller.Services.ProcessService.Processes
{
	public interface IProcess
	{
		bool IsComplete();
		void Process();
	}
}
