/*
 * Animates rail vehicles in two phases. On the first Process call, every Target field and all of
 * its child wagons bounce. A rail path is then looked up for each of them and stored in railPaths.
 * On each later call, a timer that first waits 0.25 s and then 0.05 s advances all paths together:
 * each non-empty path gives up its first point, which bounces the rail tile there and makes any
 * Car at that point jump. Paths that are already empty are dropped on the step after their last
 * point. The process completes once no paths remain.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Target
{
    public class RailVehicleAnimationProcess : IProcess
    {
        private const float AnimateOffset = 0.05f;
        private readonly IBoardView View;
        private readonly IBoardModel Model;

        private readonly List<LinkedList<Point>> railPaths = new List<LinkedList<Point>>();

        private bool completed = false;
        private bool IsFirstEnter = true;

        /// <summary>
        /// The first rail step waits 0.25 s, longer than the 0.05 s between later steps.
        /// </summary>
        private float time = 0.25f;

        public RailVehicleAnimationProcess(IBoardView view, IBoardModel model)
        {
            View = view;
            Model = model;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            if (IsFirstEnter)
            {
                AnimateVehicle();
                IsFirstEnter = false;
            }
            else
            {
                AnimateRails();
            }
            // This check also runs right after the first call, so a board with no Target fields
            // completes at once.
            if (railPaths.Count == 0)
            {
                completed = true;
            }
        }

        private void AnimateRails()
        {
            // The timer only runs after the first call, so the 0.25 s wait starts counting from
            // the second call.
            time -= Time.deltaTime;
            if ((time < 0f))
            {
                AnimateNextRail();
                time = AnimateOffset;
            }
        }

        private void AnimateNextRail()
        {
            // The loop runs backwards so that RemoveAt(i) does not shift the paths still waiting
            // to be visited. A path emptied by AnimateRail stays in the list until the next step
            // removes it, so completion comes one step after the last rail bounces.
            for (int i = railPaths.Count - 1; i >= 0; --i)
            {
                if (railPaths[i].Count > 0)
                {
                    AnimateRail(i);
                }
                else
                {
                    railPaths.RemoveAt(i);
                }
            }
        }

        private void AnimateRail(int i)
        {
            // Points are taken from the front of each path, so rails animate in the path's own
            // order, from First toward Last.
            var point = railPaths[i].First.Value;
            railPaths[i].RemoveFirst();
            var tile = View.TileCreator.GetTile(point, 0.9602f);
            tile.GetComponent<Animator>().SetTrigger(AnimationHashes.BOARD_BOUNCE);

            JumpFieldIfIsCar(point);
        }

        private void AnimateVehicle()
        {
            // A "train_on" sound plays once for each Target field found, not once overall.
            foreach (IFieldModel field in Model.GameFields)
            {
                if (field.IsTypeOf(Welnevan.Model.FIELDS.Target))
                {
                    BounceVehicleAndWagons(field);
                    railPaths.Add(Model.FinderModule.Helper.FindRailPathForRailVehicle(field));
                }
            }
        }

        private void BounceVehicleAndWagons(IFieldModel field)
        {
            foreach (IFieldModel wagonModel in field.Children)
            {
                AnimateField(wagonModel, AnimationHashes.BOARD_BOUNCE);
            }
            // Wagons bounce before the vehicle itself, all within the same call.
            AnimateField(field, AnimationHashes.BOARD_BOUNCE);
            View.AudioService.Play("train_on", 1f);
        }

        private void JumpFieldIfIsCar(Point point)
        {
            var field = Model.GetField(point.x, point.y);
            if (field != null && field.IsTypeOf(Welnevan.Model.FIELDS.Car))
            {
                AnimateField(field, AnimationHashes.JUMP);
                // The same sound plays again for each car that a rail step reaches.
                View.AudioService.Play("train_on", 1f);
            }
        }

        private void AnimateField(IFieldModel field, int animation)
        {
            // Each animation is replaced and then set back to NONE in the same call.
            field.ReplaceAnimation(animation);
            field.ReplaceAnimation(AnimationHashes.NONE);
        }
    }
}
