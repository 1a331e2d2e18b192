/*
 * Routes typed car events to listeners. Listeners are stored per event type in one dictionary, and
 * Dispatch finds them by the event's runtime type and calls them newest first. Each named helper
 * method fills one event instance, built once in the constructor, and dispatches it, so every call
 * of a helper reuses the same object.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
namespace Welnevan.Controller.Services.EventService
{
    public class EventService : IEventService
    {
        public EventService()
        {
            // CreateEvents must run before any helper, because each helper writes into its cached
            // instance and would throw on null.
            CreateEvents();
        }

        /// <summary>
        /// The same listener can be added twice and is then called once per registration. Listeners
        /// are keyed by the compile-time T, but Dispatch looks up the runtime type, so a listener
        /// registered for a base event type is not reached by a derived event.
        /// </summary>
        public void AddListener<T>(Action<T> listener) where T : CarEvent
        {
            var type = typeof(T);
            List<Delegate> list;
            if (TypeToActions.TryGetValue(type, out list))
            {
                list.Add(listener);
            }
            else
            {
                TypeToActions[type] = new List<Delegate> { listener };
            }
        }

        /// <summary>
        /// Removes only the first delegate that is equal to the listener; an unknown type or
        /// listener does nothing, and an emptied list stays in the dictionary.
        /// </summary>
        public void RemoveListener<T>(Action<T> listener) where T : CarEvent
        {
            var type = typeof(T);
            List<Delegate> list;
            if (TypeToActions.TryGetValue(type, out list))
            {
                list.Remove(listener);
            }
        }

        public void Dispatch<T>(T e) where T : CarEvent
        {
            List<Delegate> list;
            if (TypeToActions.TryGetValue(e.GetType(), out list))
            {
                // Walking from the end calls the most recently added listener first, and lets a
                // listener remove itself during a dispatch without skipping the one before it.
                // Listeners added during a dispatch land past the current index and wait for the
                // next dispatch.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    (list[i] as Action<T>)(e);
                }
            }
        }

        private FieldMovedEvent fieldMovedEvent;
        /// <summary>
        /// Each helper below overwrites fields of its shared instance before dispatching, so a
        /// listener that needs the values later should copy them rather than keep the event object.
        /// </summary>
        public void FieldMoved(IFieldView fieldView)
        {
            fieldMovedEvent.fieldView = fieldView;
            Dispatch(fieldMovedEvent);
        }

        private CarDestroyEvent carDestroyEvent;
        public void CarDestroy(List<IFieldModel> list)
        {
            carDestroyEvent.list = list;
            Dispatch(carDestroyEvent);
        }

        private CarMatchFinish carMatchFinish;
        /// <summary>
        /// CarMatchFinish, GameFinish and PlayerMissclick dispatch events with no fields, so their
        /// meaning lies in the type alone.
        /// </summary>
        public void CarMatchFinish()
        {
            Dispatch(carMatchFinish);
        }

        private AutoRunEvent autoRunEvent;
        public void AutoRun(IFieldModel fieldModel)
        {
            autoRunEvent.fieldModel = fieldModel;
            Dispatch(autoRunEvent);
        }

        private BoostClickedEvent boostClickedEvent;
        public void BoostClicked(BoostType type)
        {
            boostClickedEvent.type = type;
            Dispatch(boostClickedEvent);
        }

        private PlayerInputEvent playerInputEvent;
        public void PlayerInput(PlayerInputType type, Point position)
        {
            playerInputEvent.type = type;
            playerInputEvent.position = position;
            Dispatch(playerInputEvent);
        }

        private PopupChangeEvent popupChangeEvent;
        public void PopupChanged(PopupType type)
        {
            popupChangeEvent.type = type;
            Dispatch(popupChangeEvent);
        }

        private BoostChoiceEvent boostChoiceEvent;

        public void BoostChoice(BoostType type)
        {
            boostChoiceEvent.type = type;
            Dispatch(boostChoiceEvent);
        }

        private SocialConnectionChangeEvent socialConnectionChangeEvent;

        public void SocialConnectionChange(bool connected)
        {
            socialConnectionChangeEvent.connected = connected;
            Dispatch(socialConnectionChangeEvent);
        }

        private GameFinishEvent gameFinishEvent;

        public void GameFinish()
        {
            Dispatch(gameFinishEvent);
        }

        private PlayerMissclickEvent playerMissclickEvent;

        public void PlayerMissclick()
        {
            Dispatch(playerMissclickEvent);
        }

        private RankRefreshedEvent rankRefreshedEvent;

        public void RankRefreshed(int level)
        {
            rankRefreshedEvent.level = level;
            Dispatch(rankRefreshedEvent);
        }

        /// <summary>
        /// Values are stored as Delegate so that one dictionary can hold an Action&lt;T&gt; for
        /// every event type.
        /// </summary>
        private readonly Dictionary<Type, List<Delegate>> TypeToActions = new Dictionary<Type, List<Delegate>>();

        void CreateEvents()
        {
            fieldMovedEvent = new FieldMovedEvent();
            carDestroyEvent = new CarDestroyEvent();
            carMatchFinish = new CarMatchFinish();
            autoRunEvent = new AutoRunEvent();
            boostClickedEvent = new BoostClickedEvent();
            playerInputEvent = new PlayerInputEvent();
            popupChangeEvent = new PopupChangeEvent();
            boostChoiceEvent = new BoostChoiceEvent();
            socialConnectionChangeEvent = new SocialConnectionChangeEvent();
            gameFinishEvent = new GameFinishEvent();
            playerMissclickEvent = new PlayerMissclickEvent();
            rankRefreshedEvent = new RankRefreshedEvent();
        }
    }
}
