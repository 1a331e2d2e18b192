/*
 * A process that also exposes a currently active inner IProcess.
 */
namespace Welnevan.Controller.Services.ProcessService.Processes
{
	public interface IAbstractProcess : IProcess
	{
		IProcess ActiveProcess();
	}
}
