/*
 * Runs process queues for three cases: starting one board, starting a multi-board game from paired
 * model and view lists, and continuing with one more model and view. Each call takes an
 * onProcessFinish callback. The current Queue of IProcess is exposed as Processes.
 */
using System.Collections.Generic;

using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

using Welnevan.Controller.Services.ProcessService.Processes;

namespace Welnevan.Controller.Services.ProcessService
{
	public interface IProcessService
	{
		Queue<IProcess> Processes { get; }

		void StartGameProcess(IBoardModel model, IBoardView view, System.Action onProcessFinish);
		void StartComplexGameProcess(List<IBoardModel> models, List<IBoardView> views, System.Action onProcessFinish);
		void ContinueComplexProcess(IBoardModel model, IBoardView view, System.Action onProcessFinish);
	}
}
