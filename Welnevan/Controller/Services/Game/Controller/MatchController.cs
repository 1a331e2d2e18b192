/*
 * Resolves car matches after each move: it finds matches, scores them, awards bonuses, then hits
 * normal fields or wears down blocked ones. When a match removed sleep states or destroyed a
 * tarpaulin, Check locks the view and Update re-runs the match pass after a short delay. This
 * repeats until a pass changes neither, and then the view is unlocked once. Init must run before
 * Check, since it creates the pooled blockade remover and caches the optional sleep and tarpaulin
 * behaviours; Destroy disposes the remover.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller {
    [LogAttributes("MatchController")]
    public class MatchController: IMatchController, Updatable, Initializable, Welnevan.View.Destroyable {
        readonly IBoardModel
                Model;
        readonly IBoardView
                View;

        /// <summary>
        /// Either behaviour may be absent from the board; it is then null and its counter reads as
        /// zero.
        /// </summary>
        ISleepBehaviour SleepBehaviour;
        ITarpaulinBehaviour TarpaulinBehaviour;

        /// <summary>
        /// Set when any matched field was really hit, as opposed to only blocked fields being worn
        /// down.
        /// </summary>
        bool wasFieldHit;
        /// <summary>
        /// Seconds left before the next delayed match pass.
        /// </summary>
        float delayTime;

    public MatchController(IBoardModel model, IBoardView view) {
            Model = model;
            View = view;
        }

        IBlockStateRemover _remover;
                
        public IBlockStateRemover Remover
        {
            get => _remover;
            set => _remover = value;
        }

        public void Init() {
            Remover = Pool<BlockStateRemover>.Create().Init(Model);
            TarpaulinBehaviour = Model.BehaviourController.GetBehaviour<ITarpaulinBehaviour>();
            SleepBehaviour = Model.BehaviourController.GetBehaviour<ISleepBehaviour>();
        }

        public void Destroy() {
            Remover.Dispose();
            Remover = null;
        }

        public bool Check()
        {
             // Counters are cleared first, so only what this pass removes decides whether a
             // delayed follow-up pass is needed.
             ResetBehaviours();

             wasFieldHit = false;
             
             int count = Process();

            // Each delayed branch increases the locker once; the final branch of NextUpdate
            // decreases it once when the chain ends, keeping the pair balanced.
            if (GetSleepBehaviourValue() > 0)
            {
                View.Locker.Increase("MatchController:Check");
                delayTime = BONUS_SLEEP_DELAY;
            }
            else if (TarpaulinChanged())
            {
                View.Locker.Increase("MatchController:Check");
                delayTime = TARPAULIN_DELAY;
                // Returns true even when no matches were found, since a follow-up pass is pending.
                return true;
            }
            else
            {
                Model.TextController.Refresh();
            }

            FixLockerWhenMatchesOnlyWithBlockades(count);

            // When sleep states were removed, execution falls through to here and returns whether
            // anything matched, while the follow-up pass stays scheduled.
            return count > 0;
          
        }

        public void Update(float deltaTime) {
            
            // Does something only while a delayed chain is active; otherwise both counters are
            // zero after a pass.
            if (GetSleepBehaviourValue() > 0 || TarpaulinChanged())
            {
                delayTime -= deltaTime;
                if (delayTime < 0)
                {
                    NextUpdate();
                }
            }
        }
      

        /// <summary>
        /// Repeats the match pass; another delay is scheduled while the pass still removes sleep
        /// states or tarpaulins, otherwise the chain ends and the view is unlocked.
        /// </summary>
        void NextUpdate() {
            ResetBehaviours();
            Process();
           if (GetSleepBehaviourValue() > 0) {
                delayTime = BONUS_SLEEP_DELAY;
            }
            else if (TarpaulinChanged()) {
                delayTime = TARPAULIN_DELAY;
                Model.TextController.Refresh();
            }
            else{
                Model.TextController.Refresh();
                View.Locker.Decrease("MatchController:NextUpdate");
            }
        }

        /// <summary>
        /// Returns the number of distinct matched fields, not the number of matches.
        /// </summary>
        int Process() {
            List<List<IFieldModel>> matches = Model.FinderModule.FindMatches();
            List<KeyValuePair<int, IFieldModel>> list = ProcessMatchesToList(matches);
            DestroyOrRemoveBlockade(list);
            
            return list.Count;
        }

        void DestroyOrRemoveBlockade(List<KeyValuePair<int, IFieldModel>> list) {
            for (int i = 0; i < list.Count; i++) {
                DestroyOrRemoveBlockade(list[i]);
            }
        }

        void DestroyOrRemoveBlockade(KeyValuePair<int, IFieldModel> pair) {
            // Blocked fields are not hit; the remover decreases their blocking instead.
            if (pair.Value.HasState(CarStateTypes.BLOCKED)) {
                Remover.Decrease(pair.Value);
            } else {
                wasFieldHit = true;
                Model.HitField(pair.Value, pair.Key, HitType.Common);
            }
        }

        /// <summary>
        /// Example: a 4-car match adds a rewind bonus car, a match of 5 or more adds the configured
        /// fiveHitBonus moves, and a 3-match gets neither.
        /// </summary>
        void AddBonusIfShould(List<IFieldModel> list) {
            if (list.Count == 4) {
                Model.ColorController.AddBonusCar(BoostType.REWIND);
            }

            if (list.Count >= 5) {
                Model.MovesLeftController.AddMoves(Model.SettingsService.GetParameters().fiveHitBonus);
            }
        }

        List<KeyValuePair<int, IFieldModel>> ProcessMatchesToList(List<List<IFieldModel>> matches) {
            // A field in several matches, such as a crossing row and column, is hit once, keyed by
            // the size of the first match that included it.
            HashSet<IFieldModel> uniqued = new HashSet<IFieldModel>();
            List<KeyValuePair<int, IFieldModel>> list = new List<KeyValuePair<int, IFieldModel>>();
            for (int i = 0; i < matches.Count; i++) {
                List<IFieldModel> match = matches[i];
                AddBonusIfShould(match);
                Model.ScoreController.AddCarMatch(match.Count);
                for (int j = 0; j < match.Count; j++) {
                    if (uniqued.Add(match[j])) {
                        list.Add(new KeyValuePair<int, IFieldModel>(match.Count, match[j]));
                    }
                }

                Model.EventService.CarDestroy(match);
                LogMatch(match);
                Model.SoundController.MainQueuePlayer.Match(match.Count);
            }
            
            // Fired once per pass, even when no matches were found.
            Model.EventService.CarMatchFinish();

            return list;
        }

        int GetSleepBehaviourValue()
        {
            return SleepBehaviour?.SleepRemovedCount ?? 0;
        }
        
        bool TarpaulinChanged()
        {
            return TarpaulinBehaviour != null && TarpaulinBehaviour.TarpaulinDestroyed > 0;
        }

        void ResetBehaviours() {
            if (SleepBehaviour != null)
            {
                SleepBehaviour.SleepRemovedCount = 0;
            }

            if (TarpaulinBehaviour != null)
            {
                TarpaulinBehaviour.TarpaulinDestroyed = 0;
            }
        }

        void LogMatch(List<IFieldModel> list) {
        }

        void FixLockerWhenMatchesOnlyWithBlockades(int count) {
            // If matches occurred but every matched field was blocked, nothing was hit; after
            // FIELD_GOT_HIT_TIME seconds ContinueMove raises and lowers the locker once, leaving
            // its count unchanged.
            if (!wasFieldHit && count > 0) {
                View.TweenService.Delay(FIELD_GOT_HIT_TIME, ContinueMove);
            }
        }

        void ContinueMove(ITween obj) {
            View.Locker.Increase("MatchController:ContinueMove");
            View.Locker.Decrease("MatchController:ContinueMove");
        }
        
        const float FIELD_GOT_HIT_TIME = 0.43F;
        const float BONUS_SLEEP_DELAY = 0.2F;
        const float TARPAULIN_DELAY = 0.7F;
    }
}
