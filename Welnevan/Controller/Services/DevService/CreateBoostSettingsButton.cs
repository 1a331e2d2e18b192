/*
 * Developer button that replaces the boost pack list and the boost popup list in loaded settings
 * with fixed test data. It builds six packs: ids 0 to 2 of type CLEAN and ids 3 to 5 of type
 * POLICE. It then builds one popup per type that lists exactly those ids, so popups and packs
 * refer to each other by id.
 */
using Welnevan.Controller.Utils;
using System;
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using System.Collections.ObjectModel;

namespace Welnevan.Controller.Services.DevService
{
    public class CreateBoostSettingsButton : IDevButton
    {
		private readonly ICarServices Services;

        public CreateBoostSettingsButton(ICarServices services)
        {
            this.Services = services;
        }

        public void Action()
        {
			if (Services.SettingsService.Content != null)
			{
				// Both lists are replaced as a whole, dropping any packs or popups loaded before.
				var boostPackLists = new Collection<BoostPack>();
                boostPackLists.Add(MockBoostPack(BoostType.CLEAN, 0));
                boostPackLists.Add(MockBoostPack(BoostType.CLEAN, 1));
                boostPackLists.Add(MockBoostPack(BoostType.CLEAN, 2));
                boostPackLists.Add(MockBoostPack(BoostType.POLICE, 3));
                boostPackLists.Add(MockBoostPack(BoostType.POLICE, 4));
                boostPackLists.Add(MockBoostPack(BoostType.POLICE, 5));
				this.Services.SettingsService.Content.BoostPack = boostPackLists;

				var boostPackPopupWindow = new Collection<BoostPopup>();
				boostPackPopupWindow.Add(MockBoostPopup(BoostType.CLEAN, new List<int>{0,1,2}));
				boostPackPopupWindow.Add(MockBoostPopup(BoostType.POLICE, new List<int>{3,4,5}));
				this.Services.SettingsService.Content.BoostPackWindow = boostPackPopupWindow;
			}
        }

		/// <summary>
		/// Title and type both hold the boost type's name, and the description is filler text.
		/// </summary>
		private BoostPopup MockBoostPopup(BoostType type, List<int> packs)
		{
			return new BoostPopup
			{
				description = "blalbla lbal bal abl ab",
				title = type.ToString(),
				type = type.ToString(),
				boostPacks = packs
			};
		}

		/// <summary>
		/// Every pack gets quantity 1, cost 100 and the same icon; only type and id differ.
		/// </summary>
		private BoostPack MockBoostPack(BoostType type, int id)
		{
			return new BoostPack
			{
				quantity = 1,
				asset = "icons/Fieldclean_Icon",
				cost = 100,
				type = type.ToString(),
				Id = id
			};
		}

		public string Title()
		{
			return "CreateBoostSettings";
		}
	}
}
