/*
 * Plays the clean-field boost animation centred on a board cell at the current tile scale and
 * calls onDone when it ends; the executor does the actual cleaning from that callback.
 */
using System;
using UnityEngine;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.AnimationService;

namespace Welnevan.Controller.Services.Game.Controller.Boost.CleanField
{
	public class CleanFieldSpawner : ICleanFieldSpawner
	{
		private readonly IBoardView View;
		
		public CleanFieldSpawner(IBoardView view)
		{
			View = view;
		}
		
		public void Spawn(Utils.Point point, Action onDone)
		{
			View.AnimationService.GetCleanFieldBoostAnimation()
			    .SetPosition(View.PositionProvider.GetPosition(point))
			    .SetScale(View.PositionProvider.TileScale)
			    .Done(onDone)
			    .Build();
		}
	}
}
