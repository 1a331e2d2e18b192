/*
 * Re-enables back navigation and consumes the OpenNext flag. Away from the map, OpenNext starts
 * the next level; without the flag, input is reactivated and the blend hidden. On the map the flag
 * is only cleared. Completion is always immediate.
 */
using System;
using Welnevan.Model;

namespace Welnevan.Controller.Services.MapService
{
	public class OpenNextAction : IVisitable
	{
		private readonly ICarServices Services;

		public OpenNextAction(ICarServices services)
		{
			Services = services;
		}
		
		public void Prepare(MapEntranceState state) { }
		
		public void Accept(ref MapEntranceState state, Action onComplete)
		{
			Services.BackService.SetEnabled(true);
			
			if (Services.EntranceService.OnMap())
			{
				if (state.HasFlag(MapEntranceState.OpenNext))
				{
					state &= ~MapEntranceState.OpenNext;
				}
			}
			else
			{
				if (state.HasFlag(MapEntranceState.OpenNext))
				{
					state &= ~MapEntranceState.OpenNext;
					
					Services.MapService.PlayNext();
				}
				else
				{
					Services.InputService.Activate();
					Services.CarView.HideBlend();
				}
			}
			
			onComplete();
		}
	}
}
