/*
 * Tracks fields that carry a positive Stake count and lowers it as cars are destroyed next to
 * them. On each car destroy event, each stake neighbour of a destroyed car is gathered into a set
 * if its color is None or equals that car's color. Because of the set, a field bordering several
 * destroyed cars loses only one stake per event. Escape clears a field's whole stake at once,
 * optionally scoring it. Update detaches the behaviour once no tracked field is left.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours {
    public class StakeBehaviour : IStakeBehaviour {
        /// <summary>
        /// Built from the constructor list, so duplicate fields collapse into one entry. A field
        /// leaves the set when its stake reaches zero or when it escapes.
        /// </summary>
        private readonly HashSet<IFieldModel> Stakes;

        /// <summary>
        /// Scratch set reused by each destroy event and cleared after processing.
        /// </summary>
        private readonly HashSet<IFieldModel> HelperSet = new HashSet<IFieldModel>();

        private IBoardModel model;
        private IBoardView view;

        public StakeBehaviour(List<IFieldModel> stakes) {
            this.Stakes = new HashSet<IFieldModel>(stakes);
        }

        public void Update() {
            if(0 == this.Stakes.Count) {
                this.model.BehaviourController.DetachBehaviour(this);
            }
        }

        public void Init(IBoardModel boardModel, IBoardView boardView) {
            this.model = boardModel;
            this.view = boardView;

            boardModel.EventService.AddListener<EventService.CarDestroyEvent>(this.OnCarDestroy);
        }

        public void Destroy() {
            this.model.EventService.RemoveListener<EventService.CarDestroyEvent>(this.OnCarDestroy);
        }

        public void Escape(IFieldModel fieldModel, bool addScore) {
            this.RemoveStake(fieldModel, addScore);
            fieldModel.Hit(0, addScore ? HitType.SCORE : HitType.NOSCORE);
        }

        public void Escape(IFieldModel fieldModel, IHitAction action, bool addScores) {
            this.RemoveStake(fieldModel, addScores);
            fieldModel.Hit(action);
        }

        public void DecreaseStake(IFieldModel value, bool delayed, bool addScore) {
            // Lowers the stake by one and hits the field with a delay of 1 when delayed, 0
            // otherwise. The stake points are then either merged into the field's delayed score or
            // shown as a new delayed score at its screen position.
            --value.Stake;
            value.Hit(delayed ? 1 : 0, addScore ? HitType.SCORE : HitType.NOSCORE);
            if(addScore) {
                this.model.ScoreController.Add(ScoreType.STAKE);
            }
            int points = this.model.ScoreController.GetPointsByType(ScoreType.STAKE);
            if(delayed) {
                this.model.TextController.CombineDelayedScore(value.Position, points);
            }
            else {
                this.model.TextController.DelayScore(this.view.PositionProvider.GetPosition(value.Position), value.Position, points, CarColorTypes.STAKE);
            }
            // Example: a field with Stake 2 needs two separate calls before it is removed from
            // Stakes.
            if(0 == value.Stake) {
                this.Stakes.Remove(value);
            }
        }

        private void RemoveStake(IFieldModel fieldModel, bool addScores) {
            if(addScores) {
                // The stake is read for scoring before it is zeroed below, so this order must be
                // kept. Example: with Stake 3 and GetPointsByType returning 10, three stake scores
                // are added and 30 is shown after 0.1.
                this.model.ScoreController.AddMultiple(ScoreType.STAKE, fieldModel.Stake);   
                int fieldScore = this.model.ScoreController.GetPointsByType(ScoreType.STAKE) * fieldModel.Stake;
                this.view.ShowScoreFxDelayed(fieldScore, CarColorTypes.STAKE, this.view.PositionProvider.GetPosition(fieldModel.Position), .1f);
            }
            fieldModel.Stake = 0;
            this.Stakes.Remove(fieldModel);
        }

        private void OnCarDestroy(EventService.CarDestroyEvent e) {
            for(int i = 0; i < e.list.Count; i++) {
                List<IFieldModel> list = this.model.FinderModule.FindNeighbours(e.list[i].Position, this.IsStake);
                for(int j = 0; j < list.Count; j++) {
                    // A neighbour with no color counts for a destroyed car of any color.
                    if(FieldColor.None == list[j].Color || list[j].Color == e.list[i].Color) {
                        this.HelperSet.Add(list[j]);
                    }
                }
            }

            this.ProcessUnrepeatedStakes();
        }

        private void ProcessUnrepeatedStakes() {
            foreach(IFieldModel fieldModel in this.HelperSet) {
                this.DecreaseStake(fieldModel, delayed:true, addScore:true);
            }
            this.HelperSet.Clear();
        }

        private bool IsStake(IFieldModel fieldModel) {
            return fieldModel.Stake > 0;
        }
    }
}
