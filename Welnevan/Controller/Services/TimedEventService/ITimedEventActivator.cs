/*
 * A single parameterless Refresh that drives timed-event activation.
 */
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.TimedEventService
{
	public interface ITimedEventActivator
	{
		void Refresh();
	}
}
