using System.Collections.Generic;

namespace Welnevan.Controller.Services.TaskService
{
	/// <summary>
	/// Runs the queued tasks one after another, on the frame ticks: a task is started (Work) when its turn
	/// comes, and disposed and dropped once it reports Completed, so the next one starts.
	/// </summary>
	public class TaskService : ITaskService
	{
		private readonly Queue<ITask> Tasks = new Queue<ITask>();
		private ITask current;

		/// <summary>
		/// The services argument is not kept.
		/// </summary>
		public TaskService(ICarServices services)
		{
		}

		public void Enqueue(ITask task)
		{
			// A null task is dropped, so the queue never holds one.
			if (task != null)
			{
				Tasks.Enqueue(task);
			}
		}

		public void Update(float deltaTime)
		{
			if (current == null)
			{
				if (Tasks.Count == 0)
				{
					return;
				}
				current = Tasks.Dequeue();
				// Work runs once per task. Completed is then checked on every Update, this one
				// included.
				current.Work();
			}

			if (current.Completed())
			{
				var finished = current;
				// current is cleared before Dispose, so the next Update dequeues the next task
				// even if Dispose throws.
				current = null;
				finished.Dispose();
			}
		}
	}
}
