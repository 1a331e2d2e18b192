/*
 * Updatable service that accepts ITask items through Enqueue.
 */
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.TaskService
{
	public interface ITaskService : Updatable
	{
		void Enqueue(ITask task);
	}
}
