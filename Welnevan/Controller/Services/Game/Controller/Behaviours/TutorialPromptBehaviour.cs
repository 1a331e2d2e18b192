/*
 * Shows a hand hint over a list of prompt points, one point at a time, until none are left. Init
 * listens for player input and asks the tween service to draw the hand on PromptPoints[0] after
 * HandDelay. Each input hides the hand, cancels any pending tween and removes the answered points.
 * The next Update redraws the hand for the new first point, or detaches the behaviour once the
 * list is empty. A boost input detaches it at once.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TutorialService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public class TutorialPromptBehaviour : IBehaviour
    {
        public const float HandDelay = 2f;

        private readonly ICarServices Services;
        public List<Point> PromptPoints { get; private set; }
        private IBoardModel Model;
        private IBoardView View;
        private IHandDrawer HandDrawer;
        private ITween tween;
        /// <summary>
        /// Set when the player taps a cell other than the prompted one. The next Update reads it to
        /// draw without delay, then clears it.
        /// </summary>
        private bool shouldShowInstant;

        public TutorialPromptBehaviour(ICarServices services, List<Point> promptPoints)
        {
            Services = services;
            PromptPoints = promptPoints;
        }

        public void Init(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            HandDrawer = Services.TutorialService.HandDrawer;

            Model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);

            DrawDelayed();
        }

        public void Update()
        {
            if (PromptPoints.Count > 0)
            {
                if (shouldShowInstant)
                {
                    // Drawn at once after a miss; after a correct tap the hand waits HandDelay
                    // again.
                    DrawHand(null);
                }
                else
                {
                    DrawDelayed();
                }
            }
            else
            {
                Model.BehaviourController.DetachBehaviour(this);
            }

            shouldShowInstant = false;
        }

        public void Destroy()
        {
            ClearTween();
            HandDrawer.Undraw();

            Model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
        }

        private void DrawDelayed()
        {
            // Keeps the tween so that input or Destroy can cancel the hand before it appears.
            tween = Services.TweenService.Delay(HandDelay, DrawHand);
        }

        private void OnPlayerInput(PlayerInputEvent e)
        {
            ClearTween();
            HandDrawer.Undraw();

            if (e.type == PlayerInputType.BOOST)
            {
                Model.BehaviourController.DetachBehaviour(this);
                return;
            }

            // Example with points (0,5),(7,5). Tapping (7,5) sets the instant flag, removes (0,5)
            // as the head and (7,5) as a match, and the next Update detaches. Tapping (0,5) leaves
            // (7,5) for a delayed hand.
            if (e.position != PromptPoints[0])
            {
                shouldShowInstant = true;
            }

            PromptPoints.RemoveAt(0);
            PromptPoints.RemoveAll(point => point == e.position);
        }

        private void DrawHand(ITween tw)
        {
            // The delay has already fired, so the reference is dropped and ClearTween later has no
            // finished tween to remove.
            tween = null;
            HandDrawer.Draw(PromptPoints[0], View);
        }

        private void ClearTween()
        {
            Services.TweenService.Remove(tween);
            tween = null;
        }
    }
}
