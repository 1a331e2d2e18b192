/*
 * Shows one reward as a pooled icon: the root Image gets the reward's sprite and the Price text
 * reads "+" and the quantity, e.g. +50 for a quantity of 50. Subclasses pick the pool resource
 * through GetResource. Initialize must run before Go or Destroy are used, and Destroy hands the
 * object back to the pool.
 */
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
	public abstract class OldPromotionSlot : BaseGui, Destroyable
	{
		private readonly ICarServices Services;
		private readonly Reward Reward;

		public abstract string GetResource();

		public GameObject Go => go;

        protected OldPromotionSlot(ICarServices services, Reward reward) : base(services.AudioService)
        {
            Services = services;
            Reward = reward;
        }

        public void Initialize()
		{
			go = Services.PoolService.GetObject(GetResource(), true);
			SetupGo();
		}

		public override void Destroy()
		{
			Services.PoolService.SetObject(go);
		}

		private void SetupGo()
		{
			getTextField("Price").text = "+" + Reward.quantity;
			go.GetComponent<Image>().sprite = Services.SpriteFactoryService.GetRewardIcon(EnumCaster.ToEnum(Reward.type, RewardType.NONE));
		}
	}
}
