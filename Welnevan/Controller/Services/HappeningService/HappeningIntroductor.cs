/*
 * Supplies the happening-specific pieces to the generic introductor: a preference key for the last
 * show time, the manager's current contest, its entrance order slot, and the popup call.
 */
using Welnevan.Controller.Services.EntranceService;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.HappeningService
{
	public class HappeningIntroductor : TimedEventIntroductor<Happening>
	{
		public HappeningIntroductor(ICarServices services) : base(services) {}

		protected override string LastShowTimePrefKey
		{
			get { return "happening_intro_last_show"; }
		}
		
		protected override Happening TimedEvent
		{
			get { return Services.HappeningService.Manager.Contest; }
		}
		
		protected override EntranceOrder Order
		{
			get { return EntranceOrder.HappeningIntroductor; }
		}
		
		protected override void Show()
		{
			Services.PopupService.ShowHappeningIntro();
		}
	}
}
