/*
 * A unit of work with Work, a Completed check, and Dispose.
 */
namespace Welnevan.Controller.Services.TaskService
{
	public interface ITask 
	{
		void Work();
		bool Completed();
		void Dispose();
	}
}
