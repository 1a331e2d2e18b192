/*
 * Shows the star race unlock popup, which has no buttons of its own. The back action starts the
 * exit animation, and the animation callback hides the popup and then calls onClose. Build only
 * stores onClose, blocks input and shows the car view blend.
 */
using System;
using UnityEngine;
using Welnevan.Model;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;

namespace Welnevan.View
{
    public class StarRaceUnlockPopup : BaseGui, IBaseCarPopup
    {
        public const string GUI = "MapUnlockStarRate";

        private readonly ICarServices Services;

        private Action onClose;

        public GameObject GO
        {
            get { return go; }
        }

        public StarRaceUnlockPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = services.PrefabFactoryService.Create(GUI);
            // Registered once here, so every exit runs OnShowOut, whatever starts it.
            go.GetComponent<FxComponent>().SetCallback("UniversalPopupShowOut", OnShowOut, 0.99f); 
        }

        public void Back()
        {
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        public StarRaceUnlockPopup Build(Action onClose)
        {
            this.onClose = onClose;

            Services.InputService.Deactivate();
            Services.ViewService.CarView.ShowBlend(0.8f, 0.0f, 0.0f, 0.0f);

            return this;
        }

        public override void Destroy()
        {
        }

        private void OnShowOut(GameObject obj)
        {
            Services.PopupService.Hide(this);

            if (onClose != null)
            {
                onClose();
            }
        }
    }
}
