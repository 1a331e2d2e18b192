/*
 * Holds the inspector references for the promo offer and fills a single reward slot.
 * PromoLevelLosePopupReferences sits on the popup prefab and holds the slot list, the price label
 * and the buy button. Each slot's references are serializable so they can be edited as list
 * entries. PromoLevelLostItem writes a quantity of 3 as "x3" and picks the icon for the reward
 * type, passing RewardType.NONE as the fallback.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
    public class PromoLevelLosePopupReferences : MonoBehaviour
    {
        public List<PromoLevelLostItemReferences> Items;
        public TextMeshProUGUI price;
        public Button button;
    }

    class PromoLevelLostItem
    {
        private ICarServices services;

        public PromoLevelLostItem(ICarServices services)
        {
            this.services = services;
        }

        internal void Setup(Reward reward, PromoLevelLostItemReferences refs)
        {
            refs.text.text = "x" + reward.quantity;
            refs.icon.sprite = services.SpriteFactoryService.GetRewardIcon(reward.type.ToEnum(RewardType.NONE));
        }
    }

    [Serializable]
    public class PromoLevelLostItemReferences
    {
        public GameObject go;
        public Image icon;
        public TextMeshProUGUI text;
    }
}
