/*
 * On a Conquer entrance, snaps the player's avatar back to its last stored spot so a later move
 * can animate from there. It leaves the flag set and always completes at once.
 */
using System;

namespace Welnevan.Controller.Services.MapService
{
	public class InitConquerAction : IVisitable
	{
		private readonly ICarServices Services;

		public InitConquerAction(ICarServices services)
		{
			Services = services;
		}

		public void Prepare(MapEntranceState state) { }
		
		public void Accept(ref MapEntranceState state, Action onComplete)
		{
			if (state.HasFlag(MapEntranceState.Conquer))
			{
				Services.MapService.AvatarController.SetToLastPosition();
			}
			onComplete();
		}
	}
}
