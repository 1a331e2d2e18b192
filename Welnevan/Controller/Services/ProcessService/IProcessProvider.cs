/*
 * Builds queues of IProcess steps for three cases: starting one board, starting a multi-board game
 * from parallel model and view lists, and moving on to the next board of that game. Because the
 * result is a Queue, steps come out in FIFO order.
 */
using System.Collections.Generic;

using Welnevan.Controller.Services.ProcessService.Processes;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.ProcessService
{
	public interface IProcessProvider
	{
		Queue<IProcess> GetStartGameProcesses(IBoardModel model, IBoardView view);
		Queue<IProcess> GetStartComplexGameProcesses(List<IBoardModel> models, List<IBoardView> views);
		Queue<IProcess> GetNextComplexGameProcesses(IBoardModel model, IBoardView view);
	}
}
