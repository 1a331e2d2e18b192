/*
 * Renders one row of a star race ranking on a pooled object. Init writes the rank, name and score
 * and shows a gift icon when the reward has one. It then places the row in the given container at
 * the index that matches its rank and shows it. Destroy only hides the object.
 */
using TMPro;
using UnityEngine;
using Welnevan.Model.Contest;
using Welnevan.Model.Game.Objects;
using Welnevan.Controller.Services;

namespace Welnevan.View
{
    public class StarRaceRankingSlot : BaseGui, IStarRaceRankingSlot
    {
        public const string rankSufix = ".";

        private readonly ICarServices Services;

        public StarRaceRankingSlot(ICarServices services)
            : base(services.AudioService)
        {
            Services = services;
            // Starts hidden so the row stays invisible until Init fills it.
            go = services.PoolService.GetObject("BGBoxWhiteSlot", true);
            go.SetActive(false);
        }

        public IStarRaceRankingSlot Init(Transform container, ContestModel model, int position, ContestRewards contestRewards)
        {
            Setup(model, position);
            SetupReward(contestRewards);
            go.transform.SetParent(container, false);
            // Orders rows by rank; for example, position 3 shows "3." and goes to sibling index 2.
            go.transform.SetSiblingIndex(position - 1);
            go.SetActive(true);
            return this;
        }

        public override void Destroy()
        {
            go.SetActive(false);
        }

        private void Setup(ContestModel model, int position)
        {
            (getTextField("Count") as TMP_Text).text = position + rankSufix;
            (getTextField("PlayerName") as TMP_Text).text = model.name;
            (getTextField("Icon_Star/CountPoints") as TMP_Text).text = model.score.ToString();
        }

        private void SetupReward(ContestRewards contestRewards)
        {
            // The gift icon appears only when there is a reward with a non-empty icon name;
            // otherwise the icon object is hidden.
            if (contestRewards != null
                && !string.IsNullOrEmpty(contestRewards.icon))
            {
                getPlaceholder("Icon_Gift").sprite = Services.SpriteFactoryService.Get(contestRewards.icon);
                getChild("Icon_Gift").gameObject.SetActive(true);
            }
            else
            {
                getChild("Icon_Gift").gameObject.SetActive(false);
            }
        }
    }
}
