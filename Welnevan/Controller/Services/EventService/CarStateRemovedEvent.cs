/*
 * A CarEvent that also carries a field model in a public field.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.EventService
{
	public class CarStateRemovedEvent : CarEvent
	{
		public IFieldModel fieldModel;
	}
}
