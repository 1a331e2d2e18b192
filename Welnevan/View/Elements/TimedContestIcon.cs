/*
 * Base class for left-side icons tied to a timed event manager. The icon appears while the manager
 * has a contest, shows its remaining time, and leaves the click to the subclass. Subclasses supply
 * the manager, the pooled prefab name, the parent, the button and title paths, and the translation
 * key for the title. Show applies the current contest and subscribes to contest and time changes;
 * Hide deactivates the icon and removes those subscriptions.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;

namespace Welnevan.View.Elements
{
    public abstract class TimedContestIcon<T> : BaseGui where T : TimedEvent
    {
        protected readonly ICarServices Services;

        private TextMeshProUGUI timeText;

        protected TimedContestIcon(ICarServices services) : base(services.AudioService)
        {
            Services = services;
        }

        protected abstract ITimedEventManager<T> Manager { get; }

        protected abstract string PrefabPath { get; }

        protected abstract Transform Parent { get; }

        protected abstract string ButtonPath { get; }

        protected abstract string TitlePath { get; }

        protected abstract string TitleLockit { get; }

        public void Show()
        {
            // The current contest is applied before subscribing, so the icon reflects it at once.
            OnChanged(Manager.Contest);
            Manager.OnTimeChanged += OnTimeChanged;
            Manager.OnChanged += OnChanged;
        }

        public void Hide()
        {
            if (go != null)
            {
                SetActive(false);
            }

            Manager.OnTimeChanged -= OnTimeChanged;
            Manager.OnChanged -= OnChanged;
        }

        private void OnChanged(T happening)
        {
            // A null contest hides an existing icon; if no object exists yet, nothing is created.
            if (happening != null)
            {
                Setup();
                SetActive(true);
            }
            else if (go != null)
            {
                SetActive(false);
            }
        }

        private void Setup()
        {
            if (go == null)
            {
                // The object, timer text and click handler are set up once; later contests reuse
                // them.
                go = Services.PoolService.GetObject(PrefabPath, true);
                go.transform.SetParent(Parent, false);
                timeText = getTextField("TimeImg/Time");
                addOnClickEvent(ButtonPath, OnClicked);
            }

            // The title is translated again on every setup, not only when the object is created.
            getTextField(TitlePath).text = Services.TranslationService.Translate(TitleLockit);
        }

        private void OnTimeChanged(long value)
        {
            // Ticks before the first contest are ignored; timeText is set together with go, so it
            // is never read while unset.
            if (go != null)
            {
                timeText.text = TimeSpanExtension.HumanizeBig(System.TimeSpan.FromMilliseconds(value));
            }
        }

        protected abstract void OnClicked();

        private void SetActive(bool value)
        {
            go.SetActive(value);
            // Every show or hide rebuilds the left container so the remaining icons are laid out
            // again.
            Services.CarView.RebuildLeftContainerLayout();
        }
    }
}
