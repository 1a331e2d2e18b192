/*
 * Describes a promotion: its type, popup type, discount pack, texts, payer target, start dates,
 * duration, daily capping, level bounds, icon and whether it appears in the pricelist.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.GameStateService;
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class PromoProduct : CarStaticData
	{
		public PromoType       type;
		public PromoPopupType popupType;
		public int             discountPack;
		public string          titleText;
		public string          discountText;
		public string          name;
		public string          gaId;
		public string          description;
		public PayerType       target;
		public List<long>      startDate;
		public long            duration;
		public int             cappingDaily;
		public int minLevel;
		public int maxLevel;
		public string icon;
		public bool showInPriceList;

		[StringifyIgnore]
		public long chosenStartTime;

		/// <summary>
		/// Only a duration of exactly zero counts as infinite; any other value, including a
		/// negative one, does not.
		/// </summary>
		public bool IsInfinite()
		{
			return duration == 0;
		}
	}
}
