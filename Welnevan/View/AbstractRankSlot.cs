using System;
using TMPro;
using UnityEngine;
using Welnevan.Controller.Services;
using Welnevan.Controller.Utils;
using Welnevan.Model.Scores;

namespace Welnevan.View
{
    /// <summary>
    /// One line of a level's ranking in the friends list of the level popups: place, avatar, name
    /// and score. The slot factory keeps the slots and hands them out again; a slot whose avatar
    /// is still downloading is given back only when the download ends, so that a late avatar never
    /// lands on a slot that shows another gamer.
    /// </summary>
    public abstract class AbstractRankSlot : BaseGui, IRankSlot
    {
        public const string rankSufix = ".";

        protected readonly ICarServices Services;

        private bool isShown;

        public GamerRank Rank { get; private set; }
        public bool Loaded { get; private set; }
        public Action OnLoadingFinished { get; set; }

        protected AbstractRankSlot(ICarServices services, string gui) : base(services.AudioService)
        {
            Services = services;
            // A slot that has never asked for an avatar is ready to be handed out at once.
            Loaded = true;
            go = services.PoolService.GetObject(gui, true);
            go.SetActive(false);
        }

        protected abstract string GetName();

        protected abstract string GetAvatarUrl();

        public IRankSlot Init(Transform container, GamerRank rank, int place, int totalPlaces)
        {
            Rank = rank;
            isShown = true;

            (getTextField("Place") as TMP_Text).text = place + rankSufix;
            (getTextField("Name") as TMP_Text).text = GetName();
            (getTextField("Score") as TMP_Text).text = rank.score.Score.ToThousandsComma();
            // The crown is shown only for first place, and only when there is more than one place
            // to beat.
            getChild("Crown").gameObject.SetActive(place == 1 && totalPlaces > 1);

            go.transform.SetParent(container, false);
            // place starts at 1 and the sibling index starts at 0. For example, place 3 goes to
            // index 2.
            go.transform.SetSiblingIndex(place - 1);
            go.SetActive(true);

            LoadAvatar();
            return this;
        }

        public override void Destroy()
        {
            isShown = false;
            go.SetActive(false);
        }

        private void LoadAvatar()
        {
            getPlaceholder("Avatar/Placeholder").sprite = Services.SpriteFactoryService.Get(UiReference.UiType.DefaultAvatar);

            string url = GetAvatarUrl();
            // With no URL, the default avatar stays and no download is started.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            Loaded = false;
            Services.AvatarService.Get(url, OnAvatarLoaded, true);
        }

        private void OnAvatarLoaded(Sprite avatar)
        {
            Loaded = true;
            // After Destroy, isShown is false, so a late avatar does not overwrite the slot's
            // placeholder.
            if (isShown && avatar != null)
            {
                getPlaceholder("Avatar/Placeholder").sprite = avatar;
            }

            if (OnLoadingFinished != null)
            {
                // The callback is cleared before it is called, so it runs once and can set a new
                // callback for this slot.
                var onLoadingFinished = OnLoadingFinished;
                OnLoadingFinished = null;
                onLoadingFinished();
            }
        }
    }
}
