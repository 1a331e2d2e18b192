/*
 * Bounces each Target field on the board in turn, a fixed delay apart, with a bounce sound for
 * each one. On the first Process call, the inherited FillStacks is given the board dimension and
 * passes coordinates to the AddToStack override, which pushes the matching fields. Each later call
 * counts the timer down and pops one field once the timer is below zero. Because the fields sit on
 * a stack, the last one pushed bounces first.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Target
{
    public class BounceTargetAnimationProcess : AbstractSpiral, IProcess
    {
        private const float AnimateOffset = 0.05f;

        private readonly IBoardModel Model;

        private Stack<IFieldModel> fieldsStack = new Stack<IFieldModel>();

        private bool completed = false;
        private bool IsFirstEnter = true;

        private float time = 0f;

        public BounceTargetAnimationProcess(IBoardModel model)
        {
            Model = model;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            // The stack is filled only once, so fields that become targets after the first call
            // are not animated.
            if ((IsFirstEnter))
            {
                FillStacks(Model.Dimension);                
                IsFirstEnter = false;
            }
            // The timer starts at 0, so the first field bounces on the first call. After the reset
            // to 0.05, at a steady 0.02 s per frame, the timer reads 0.03, then 0.01, then -0.01,
            // so the next bounce comes on the third frame.
            time -= Time.deltaTime;
            if (fieldsStack.Count > 0)
            {
                AnimateNextField();
            }
            else
            {
                // Completion is only flagged on the call after the last pop. With no Target
                // fields, it is flagged on the very first call.
                completed = true;
            }
        }

        protected override void AddToStack(int x, int y)
        {
            var field = Model.GetField(x, y);
            // Coordinates without a field are skipped.
            if (field == null) return;
            if (field.IsTypeOf(Welnevan.Model.FIELDS.Target))
            {
                fieldsStack.Push(field);
            }
        }

        private void AnimateNextField()
        {
            if (time < 0f)
            {
                var field = fieldsStack.Pop();
                field.ReplaceAnimation(AnimationHashes.BOARD_BOUNCE);
                field.ReplaceAnimation(AnimationHashes.NONE);
                Model.SoundController.BounceQueuePlayer.Bounce();
                time = AnimateOffset;
            }
        }
    }
}
