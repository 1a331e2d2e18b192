using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// Landing pads of 2x2 tiles (the tile of target value <see cref="TargetLayers.Chopper"/> is their top left
    /// corner, CreateChopperLandingProcess). After a move, each pad whose four tiles are empty gets a chopper:
    /// it lands (HelicopterAnimation) and counts. The landed chopper stays on its four tiles as blocker fields of
    /// id -1 and asset <see cref="PrefabUtils.HELI"/> (as RewindCopier and RewindChoppersProcess read it), so the
    /// pad takes no car and no second chopper.
    /// </summary>
    public class ChopperTargetStrategy : AbstractTargetStrategy
    {

        public ChopperTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
        {
        }

        public override bool Check()
        {
            bool landed = false;
            // The whole board is scanned, so several pads can land in one Check.
            for (int x = 0; x < Model.Dimension.x; x++)
            {
                for (int y = 0; y < Model.Dimension.y; y++)
                {
                    if (Model.GetTileValue(x, y) == TargetLayers.Chopper && CanLand(x, y))
                    {
                        Land(new Point(x, y));
                        landed = true;
                    }
                }
            }
            return landed;
        }

        private bool CanLand(int x, int y)
        {
            return Model.IsTileEmpty(x, y) && Model.IsTileEmpty(x + 1, y)
                   && Model.IsTileEmpty(x, y + 1) && Model.IsTileEmpty(x + 1, y + 1);
        }

        private void Land(Point position)
        {
            // The four blocker fields are placed before the animation. The pad is then no longer
            // empty, so a later Check cannot land on it again.
            PlaceChopper(position.x, position.y);
            PlaceChopper(position.x + 1, position.y);
            PlaceChopper(position.x, position.y + 1);
            PlaceChopper(position.x + 1, position.y + 1);
            // Score is added when the landing starts. Progress moves only when the animation is
            // done, in OnLanded.
            Model.ScoreController.Add(ScoreType.CHOPPER);
            // Each landing holds one lock, released by the Decrease in OnLanded.
            View.Locker.Increase("ChopperTargetStrategy:Land");

            Vector2 tilePosition = View.PositionProvider.GetPosition(position);
            // The animation sits at the centre of the 2x2 pad: half a field right of and below the
            // top left tile. For example, a field size of 100 gives an offset of (50, -50).
            float halfField = View.PositionProvider.GetFieldSize() / 2;
            View.AnimationService.GetHelicopterAnimation()
                .SetPosition(new Vector2(tilePosition.x + halfField, tilePosition.y - halfField))
                .SetScale(View.PositionProvider.TileScale)
                .Done((Vector2 landing) => OnLanded())
                .Build();
        }

        private void PlaceChopper(int x, int y)
        {
            Model.AddField(new FieldData()
            {
                Asset = PrefabUtils.HELI,
                ObjectId = -1,
                Position = x + "_" + y,
                Type = FIELDS.Blocker.ToString()
            });
        }

        private void OnLanded()
        {
            // Capped at Total, so extra landings do not push the count past it.
            Progress.Current = Mathf.Min(Progress.Current + 1, Progress.Total);
            View.GuiView.UpdateProgress(Progress.Current);
            View.Locker.Decrease("ChopperTargetStrategy:OnLanded");
        }
    }
}
