/*
 * Drives the animated sequence played when the map is entered, using flags collected since the
 * last exit. Level changes add a Synchro or Conquer flag and may trigger the garage tutorial or
 * the spin unlock. Unless Synchro is set, Enter blocks input, lets every visitable prepare for the
 * current flags, then runs them one at a time. Each visitable calls VisitNext when done so the
 * next one starts. Exit resets the camera and clears the flags.
 */
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.View;
using UnityEngine;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.MapService
{
    public class MapEntrance : IMapEntrance
    {
        public const int UNLOCK_GARAGE_LEVEL = 20;

        /// <summary>
        /// Bit flags combined with OR; they accumulate across level changes and are cleared only by
        /// Exit.
        /// </summary>
        public MapEntranceState state = MapEntranceState.None;
        public List<IVisitable> Visitables { get; set; } = new List<IVisitable>();

        private readonly ICarServices Services;
        private int index = 0;

        public MapEntrance(ICarServices services)
        {
            Services = services;
            // List order is the playing order, since VisitNext walks the list by index.
            Visitables.Add(new InitConquerAction(Services));
            Visitables.Add(new UnlockSpinAction(Services));
            Visitables.Add(new UnlockGarageAction(Services));
            Visitables.Add(new UnlockBoostAction(Services));
            Visitables.Add(new AnimateStarsAction(Services));
            Visitables.Add(new UnlockEpisodeAction(Services));
            Visitables.Add(new DefaultScrollAction(Services));
            Visitables.Add(new OpenNextAction(Services));

            // Subscribed for the object's lifetime, so flags gather even while the map is not
            // shown.
            Services.GameStateService.OnLevelChanged += OnLevelChanged;
        }

        public void AddState(MapEntranceState state)
        {
            this.state |= state;
        }

        public void Enter()
        {
            var camTransform = CameraUtils.main.transform;
            camTransform.position = new UnityEngine.Vector3(0, Services.MapService.MinMaxPosition(Services.MapService.StartPosition),
                                                            camTransform.position.z);

            // if synchro enter, return
            if ((state & MapEntranceState.Synchro) == MapEntranceState.Synchro)
                return;

            // Skipped on a Synchro entry, so in that case input and back handling stay as they
            // were.
            Services.InputService.Deactivate();
            Services.CarView.ShowBlend(0.0F, 0, 0, 0);
            Services.BackService.SetEnabled(false);

            // prepare visitables
            Visitables.ForEach(visitable => visitable.Prepare(state));

            // start visiting down the line, after visitables are prepared
            VisitNext();
        }

        public void Exit()
        {
            var camTransform = CameraUtils.main.transform;
            camTransform.position = new UnityEngine.Vector3(0, 0, camTransform.position.z);

            state = MapEntranceState.None;
        }

        private void VisitNext()
        {
            // After the last visitable the index returns to 0, so the next Enter starts from the
            // first one.
            if (Visitables.Count > index)
            {
                var visitable = Visitables[index];
                // The index moves forward before Accept because a visitable may call VisitNext
                // right away and must then get the following entry.
                index++;

                // visitables launches the next map 
                // visitable when their animation is done
                // and calls the given callback.
                // callback is VisitNext
                visitable.Accept(ref state, VisitNext);
            }
            else index = 0;
        }

        public void OnLevelChanged(int level, GameStateChangeSource source)
        {
            // Synchronization adds Synchro, which makes the next Enter skip the sequence; every
            // other source adds Conquer.
            if (source == GameStateChangeSource.Synchronization)
            {
                AddState(MapEntranceState.Synchro);
            }
            else AddState(MapEntranceState.Conquer);
            UnlockGarageIfShould(level);
            UnlockSpinIfShould(level);
        }

        private void UnlockGarageIfShould(int level)
        {
            // The popup shows only on reaching exactly level 20 while the map is open and the
            // garage is not fully unlocked.
            if (Services.UnlockService.Garage.State != UnlockState.Full
                && level == UNLOCK_GARAGE_LEVEL
                && Services.AppStateService.OnMap)
            {
                Services.PopupService.ShowGarageTutorialPopup(null);
            }
        }

        private void UnlockSpinIfShould(int level)
        {
            // Fires only on reaching exactly level 13 while the map is open and spin is not fully
            // unlocked.
            if (Services.UnlockService.Spin.State != UnlockState.Full
                && level == 13
                && Services.AppStateService.OnMap)
            {
                // A local Synchro value is passed, so Accept can change only this copy and the
                // field's flags stay untouched. The action's completion calls VisitNext, which
                // continues from the shared index.
                var state = MapEntranceState.Synchro;
                Services.UnlockService.Spin.Unlock(UnlockState.View);
                var action = Visitables.Find(x => x is UnlockSpinAction);
                action.Accept(ref state, VisitNext);
            }
        }
    }
}
