/*
 * Developer button that replaces the settings' product list with five test exchange packs at
 * positions 0 to 4, only when settings content is loaded.
 */
using Welnevan.Controller.Utils;
using System;
using Welnevan.Model.Game.Objects;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
	public class CreateShopSettingsButton : IDevButton
    {
        private readonly ICarServices Services;

        public CreateShopSettingsButton(ICarServices services)
        {
            this.Services = services;
        }

        public void Action()
        {
			if (Services.SettingsService.Content != null)
			{
				var exchangePackLists = new Collection<ExchangePack>();
                exchangePackLists.Add(MockExchangePack(0));
                exchangePackLists.Add(MockExchangePack(1));
                exchangePackLists.Add(MockExchangePack(2));
                exchangePackLists.Add(MockExchangePack(3));
                exchangePackLists.Add(MockExchangePack(4));
				this.Services.SettingsService.Content.Product = exchangePackLists;
			}
        }

		/// <summary>
		/// With int arguments Random.Range excludes the upper bound, so quantity falls between 10
		/// and 299, and each press gives new quantities. Only asset, quantity and position are set.
		/// </summary>
		private ExchangePack MockExchangePack(int position)
		{
			return new ExchangePack
			{
				asset = "icons/icon_CoinPackA10_2x",
				quantity = UnityEngine.Random.Range(10,300),
				position = position
			};
		}

		public string Title()
        {
            return "CreateShopSettings";
		}
	}
}
