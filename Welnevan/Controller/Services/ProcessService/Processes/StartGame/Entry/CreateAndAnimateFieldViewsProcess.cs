/*
 * Builds the board's field views one at a time with a short stagger, as a per-frame process. On
 * the first Process call it gathers fields into three stacks: views to create, blocked statuses
 * and sleep statuses. It also starts a looping fall sound when there is anything to create. Each
 * call then pops at most one entry, taking fields first, then blockades, then sleeps, and waits
 * AnimateOffset seconds between entries. Stacks pop the last pushed entry first, so each stack
 * plays in reverse of collection order. The process reports complete only on a call made after all
 * three stacks are empty.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry
{
    public class CreateAndAnimateFieldViewsProcess : AbstractSpiral, IProcess
    {
        private const float AnimateOffset = 0.05f;
        private readonly IBoardModel Model;
        private readonly Game.View.IBoardView View;
        private readonly Stack<IFieldModel> fieldsStack = new Stack<IFieldModel>();
        private readonly Stack<IFieldModel> blockadeStack = new Stack<IFieldModel>();
        private readonly Stack<IFieldModel> sleepStack = new Stack<IFieldModel>();
        private bool completed;
        private bool IsFirstEnter = true;
        /// <summary>
        /// Counts down by frame time; because it starts at 0, the first entry goes out on the first
        /// call.
        /// </summary>
        private float time;
        private ISoundClip soundClip;

        public CreateAndAnimateFieldViewsProcess(IBoardModel model, Game.View.IBoardView view)
        {
            Model = model;
            View = view;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            if (IsFirstEnter)
            {
                FillStacks(Model.Dimension);

                if (fieldsStack.Count > 0)
                {
                    soundClip = View.AudioService.GetSoundClip("cars_fall_loop").PlayLooping();
                }

                IsFirstEnter = false;
            }

            time -= UnityEngine.Time.deltaTime;

            if (fieldsStack.Count > 0)
            {
                AnimateNextField();
            }
            else if (blockadeStack.Count > 0)
            {
                AnimateNextBlockade();
            }
            else if (sleepStack.Count > 0)
            {
                AnimateNextSleep();
            }
            else
            {
                completed = true;
            }
        }

        /// <summary>
        /// Fields under a tarpaulin never get a separate sleep or blocked status entry.
        /// </summary>
        protected override void AddToStack(int x, int y)
        {
            var field = Model.GetField(x, y);

            if (field != null)
            {
                if (ShouldCreateField(field))
                {
                    fieldsStack.Push(field);
                }

                if (!field.HasState(CarStateTypes.TARPAULIN) && field.HasState(CarStateTypes.SLEEP))
                {
                    sleepStack.Push(field);
                }

                if (!field.HasState(CarStateTypes.TARPAULIN) && field.HasState(CarStateTypes.BLOCKED))
                {
                    blockadeStack.Push(field);
                }
            }
        }

        private void AnimateNextField()
        {
            if (time < 0)
            {
                var model = fieldsStack.Pop();

                View.CreateField(model);
                if (model.HasState(CarStateTypes.TARPAULIN))
                {
                    model.ReplaceAnimation(AnimationHashes.HIDE);
                    model.ShowStatus(CarStateTypes.TARPAULIN);
                }
                else
                {
                    model.ReplaceAnimation(AnimationHashes.BOARD_FILLING);
                }

                model.ReplaceAnimation(AnimationHashes.NONE);

                // At 0.05 seconds per entry, 40 fields take about two seconds to appear, and never
                // more than one appears per frame.
                time = AnimateOffset;

                // The fall sound stops as soon as the last field view is created, before any
                // statuses play.
                if (fieldsStack.Count == 0 && soundClip != null)
                {
                    soundClip.StopLooping();
                }
            }
        }

        private void AnimateNextSleep()
        {
            if (time < 0)
            {
                sleepStack.Pop().ShowStatus(CarStateTypes.SLEEP);
                time = AnimateOffset;
            }
        }

        private void AnimateNextBlockade()
        {
            if (time < 0)
            {
                blockadeStack.Pop().ShowStatus(CarStateTypes.BLOCKED);
                time = AnimateOffset;
            }
        }

        /// <summary>
        /// Blocker fields get a view only for the train or tram wagon asset that matches the
        /// board's target, or when they carry a positive stake. Other fields need a nonempty asset,
        /// with two exceptions: rollers always get a view, and target fields are skipped on
        /// wreck-based targets.
        /// </summary>
        private bool ShouldCreateField(IFieldModel model)
        {
            if (model.IsTypeOf(FIELDS.Blocker))
            {
                return (Model.Target.isTrain() && model.Asset == "trainWagon/TrainWagon.prefab") || (Model.Target.isTram() && model.Asset == "tramWagon/TramWagon.prefab") || model.Stake > 0;
            }

            return model.IsTypeOf(FIELDS.Roller) || ((!model.IsTypeOf(FIELDS.Target) || !IsWreckBasedTarget()) && !string.IsNullOrEmpty(model.Asset));
        }

        private bool IsWreckBasedTarget()
        {
            // Color targets count as wreck-based here, unlike in the immediate creation process.
            return Model.Target.isBin() || Model.Target.isTire() || Model.Target.isBalloon() || Model.Target.isWreck() || Model.Target.isColorTarget();
        }
    }
}
