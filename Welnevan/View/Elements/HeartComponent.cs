/*
 * Keeps the lives counter and refill timer texts of an existing heart widget in step with game
 * state. The constructor wraps the given object and fills the counter at once. Live updates start
 * only after Init subscribes to the lives and refill-time events, and Destroy removes those
 * handlers again. When lives are full, the timer text shows a translated full label instead of a
 * countdown. The add button opens the lives screen through the life service.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.GameStateService;
using Welnevan.Controller.Utils;
using TMPro;
using UnityEngine;

namespace Welnevan.View.Elements
{
    public class HeartComponent : BaseGui, IHeartComponent
    {
        private readonly ICarServices Services;

        private TMPro.TextMeshProUGUI lifesText;
        private TMPro.TextMeshProUGUI lifesTimeText;

        public HeartComponent(ICarServices services, GameObject gameObject) : base(services.AudioService)
        {
            Services = services;
            go = gameObject;
            SetupGo();
        }

        public void Init()
        {
            Services.GameStateService.OnLifesChanged += LifesChanged;
            Services.LifeService.RefillManager.OnTimeChanged += OnTimeChanged;
        }

        public override void Destroy()
        {
            Services.GameStateService.OnLifesChanged -= LifesChanged;
            Services.LifeService.RefillManager.OnTimeChanged -= OnTimeChanged;
            RemoveListeners();
        }

        public void DisableButtons()
        {
            disableButtons();
        }

        public void EnableButtons()
        {
            enableButtons();
        }

        private void SetupGo()
        {
            lifesText = getTextField("Counter");
            lifesTimeText = getTextField("Time");
            SetValues();
            addOnClickEvent("ButtonAdd", OnLifesClicked);
        }

        private void SetValues()
        {
            LifesChanged(Services.GameStateService.GameState.stats.lifes);
        }

        /// <summary>
        /// The timer text is written here only when lives are full. Otherwise the countdown is left
        /// to OnTimeChanged, so after a drop below full the old full label stays until the next
        /// time tick.
        /// </summary>
        private void LifesChanged(int value)
        {
            lifesText.text = value.ToString();
            if (Services.LifeService.IsFull())
            {
                lifesTimeText.text = Services.TranslationService.Translate("TopBar_HeartsFull");
            }
        }

        private void OnTimeChanged(long value)
        {
            // The value is taken as milliseconds. For example, 90000 becomes a span of 1 minute 30
            // seconds before it is formatted.
            lifesTimeText.text = Services.LifeService.IsFull() ? Services.TranslationService.Translate("TopBar_HeartsFull") : TimeSpanExtension.Humanize(TimeSpan.FromMilliseconds(value));
        }

        private void OnLifesClicked()
        {
            Services.LifeService.ShowLifes();
        }
    }
}
