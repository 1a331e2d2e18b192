/*
 * Shows one bonus reward inside the second-test big box as a quantity label and an image. The
 * object starts hidden and appears only once Build gives it a reward. Destroy hides it again, so
 * it can be reused.
 */
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.View
{
    public class SecondBuyContinuesSlot : BaseGui, ISecondBuyContinuesSlot
    {
        public const string Gui = "Pay2ContinueTest2Slot";

        private readonly ICarServices Services;

        public GameObject Go { get { return go; } }

        public SecondBuyContinuesSlot(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = Services.PrefabFactoryService.Create(Gui);
            go.SetActive(false);
        }

        public void Build(Reward reward)
        {
            // Quantity 3 is shown as "x3".
            getTextField("Description").text = "x" + reward.quantity;
            // reward.type goes through ToEnum with RewardType.NONE given as the default before the
            // icon lookup.
            getPlaceholder("Image").sprite = Services.SpriteFactoryService.GetRewardIcon(reward.type.ToEnum(RewardType.NONE));

            go.SetActive(true);
        }

        public override void Destroy()
        {
            go.SetActive(false);
        }
    }
}
