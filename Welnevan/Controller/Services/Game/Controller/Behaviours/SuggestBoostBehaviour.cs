/*
 * Hints at a boost once the player runs low on moves. The constructor keeps the unlocked boosts
 * from a fixed order. When moves left fall to the configured threshold, Update starts a repeating
 * tween whose callback asks the boost panel to indicate one boost. Any boost input detaches the
 * behaviour, and Destroy removes the tween and the listener.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class SuggestBoostBehaviour : IBehaviour
    {
        private readonly ICarServices Services;

        public float duration = 4f;

        public readonly List<BoostType> BoostsToAnimate = new List<BoostType>();

        private IBoardModel model;

        private IBoardView view;

        private ITween tween;

        private bool hasSent;

        public readonly BoostType[] OrderedEnabledBoosts =
        {
            BoostType.POLICE,
            BoostType.CLEAN,
            BoostType.REWIND
        };

        public SuggestBoostBehaviour(ICarServices services)
        {
            Services = services;
            // The fixed order is kept, so POLICE comes before CLEAN, and CLEAN before REWIND, in
            // later lookups.
            for (var i = 0; i < OrderedEnabledBoosts.Length; i++)
            {
                if (Services.GameStateService.GameState.boosts.IsUnlocked(OrderedEnabledBoosts[i]))
                {
                    BoostsToAnimate.Add(OrderedEnabledBoosts[i]);
                }
            }
        }

        public void Update()
        {
            // The null check starts the tween only once. Example: with a threshold of 5, it starts
            // on the first Update that sees 5 or fewer moves left.
            if (tween == null && model.MovesLeftController.Count <= model.SettingsService.GetParameters().suggestBoostMovesLeft)
            {
                tween = view.TweenService.CallRepeating(-1, duration, OnRepeat);
            }
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            this.model = model;
            this.view = view;
            model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
        }

        public void Destroy()
        {
            if (tween != null)
            {
                view.TweenService.Remove(tween);
                tween = null;
            }

            model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
        }

        private void OnPlayerInput(PlayerInputEvent e)
        {
            if (e.type == PlayerInputType.BOOST)
            {
                model.BehaviourController.DetachBehaviour(this);
            }
        }

        private void OnRepeat(float deltatime)
        {
            view.GuiView.BoostPanel.IndicateBoost(GetBoostToIndicate());
        }

        private BoostType GetBoostToIndicate()
        {
            // The first owned boost in order wins: POLICE with 0 and CLEAN with 2 indicates CLEAN.
            // With none owned, a random unlocked boost is shown, since Range excludes its upper
            // bound. With none unlocked, NONE is returned.
            for (var i = 0; i < BoostsToAnimate.Count; i++)
            {
                if (Services.GameStateService.GameState.boosts.GetBoostCount(BoostsToAnimate[i]) > 0)
                {
                    SendTeaseEventOnlyOnce(BoostsToAnimate[i]);
                    return BoostsToAnimate[i];
                }
            }

            if (BoostsToAnimate.Count > 0)
            {
                SendTeaseEventOnlyOnce(BoostType.NONE);
                return BoostsToAnimate[UnityEngine.Random.Range(0, BoostsToAnimate.Count)];
            }

            return BoostType.NONE;
        }

        /// <summary>
        /// hasSent limits analytics to one tease per behaviour instance, recording NONE when the
        /// boost shown was not owned.
        /// </summary>
        private void SendTeaseEventOnlyOnce(BoostType type)
        {
            if (hasSent)
            {
                return;
            }
            
            hasSent = true;
            Services.AnalyticsService.Helper.BoostTease(Services.PlayService.Position, type);
        }
    }
}
