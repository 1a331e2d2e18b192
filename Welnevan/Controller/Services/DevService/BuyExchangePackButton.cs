/*
 * Developer button that starts an in-app purchase of an exchange pack chosen from settings, once
 * game state is loaded.
 */
using System;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.DevService
{
	public class BuyExchangePackButton : IDevButton
	{
		private readonly ICarServices Services;

		public BuyExchangePackButton(ICarServices services)
		{
            this.Services = services;
        }

        public void Action()
        {
            if (Services.GameStateService.GameState != null)
            {
				ExchangePack exchangePack = GetExchangePack();
				if (exchangePack != null)
				{
					Services.IapService.Buy(exchangePack);
				}
            }
        }

		/// <summary>
		/// The loop does not stop at a match, so the last pack with a non-empty googleId wins:
		/// packs with googleIds "", "a" and "b" give the third. Returns null when no pack has one,
		/// and Action then buys nothing.
		/// </summary>
		private ExchangePack GetExchangePack()
		{
			ExchangePack result = null;
			foreach (ExchangePack pack in Services.SettingsService.Content.Product)
			{
				if (!string.IsNullOrEmpty(pack.googleId))
				{
					result = pack;
				}
			}
			return result;
		}

		public string Title()
        {
            return "BuyExchangePack";
		}
	}
}
