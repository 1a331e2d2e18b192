using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Model;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// Targets standing on the board (bin, tire, balloon, wreck, coloured signs) that take hits: each match beside one lowers the
    /// value of its tile by one and hits it; its hit (<see cref="BollardHit"/>) changes its look while the value
    /// stays above zero and sends it to the target icon at zero, which counts it.
    /// </summary>
    public abstract class BollardTargetStrategy : AbstractTargetStrategy
    {
        protected BollardTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
        {
        }

        /// <summary>The score a target of this kind gives when it leaves the board.</summary>
        protected abstract ScoreType Score { get; }

        public override void Init()
        {
            // Init and Destroy must come in pairs, or a destroyed strategy keeps hitting targets
            // on later matches.
            Model.EventService.AddListener<CarDestroyEvent>(OnCarDestroy);
        }

        public override void Destroy()
        {
            Model.EventService.RemoveListener<CarDestroyEvent>(OnCarDestroy);
        }

        /// <summary>Whether a matched car hits the target beside it (every car does, unless a kind says otherwise).</summary>
        protected virtual bool IsHitBy(IFieldModel target, IFieldModel car)
        {
            return true;
        }

        private void OnCarDestroy(CarDestroyEvent e)
        {
            // one hit for each target beside the match, however many of its cars stand beside it
            List<IFieldModel> hit = new List<IFieldModel>();
            for (int i = 0; i < e.list.Count; i++)
            {
                foreach (IFieldModel target in Model.FinderModule.FindNeighbours(e.list[i].Position, IsStandingTarget))
                {
                    // Contains keeps it to one hit per target per match. For example, three
                    // matched cars beside one bin lower its value by one, not three.
                    if (!hit.Contains(target) && IsHitBy(target, e.list[i]))
                    {
                        hit.Add(target);
                    }
                }
            }
            // Every target is gathered before any is hit, so a hit cannot change which neighbours
            // this match finds.
            for (int i = 0; i < hit.Count; i++)
            {
                Hit(hit[i]);
            }
        }

        private void Hit(IFieldModel target)
        {
            ITileModel tile = Model.GetTile(target.Position.x, target.Position.y);
            // A tile with no value left is ignored, so a target that was already counted takes no
            // more hits.
            if (tile == null || tile.Target <= 0)
            {
                return;
            }
            // For example, with a value of 3, two hits change its look and the third scores it and
            // sends it off.
            tile.Target--;
            if (tile.Target > 0)
            {
                // it stays on its tile: only its look changes
                target.Hit(0, HitType.Common);
            }
            else
            {
                // Score is added before HitField, and the effect shows the points for one target
                // of this kind.
                Model.ScoreController.Add(Score);
                View.ShowScoreFx(Model.ScoreController.GetPointsByType(Score, 1), CarColorTypes.TARGET,
                    View.PositionProvider.GetPosition(target.Position));
                Model.HitField(target, 0, HitType.Common);
            }
        }

        private bool IsStandingTarget(IFieldModel field)
        {
            // Only targets whose tile value is still above zero count as standing.
            return field != null && field.IsTypeOf(FIELDS.Target) && Model.GetTileValue(field.Position.x, field.Position.y) > 0;
        }
    }
}
