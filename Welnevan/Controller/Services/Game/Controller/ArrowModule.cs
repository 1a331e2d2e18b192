/*
 * Answers arrow questions for the board model. GetDirection reads a tile's Arrow value and treats
 * any position off the board as 0, and IsArrow is that value being nonzero. The constructor scans
 * every tile once and keeps the positions whose Arrow is above 0. IsAnyEmpty works from that
 * snapshot, so it does not see tiles changed later.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Point = Welnevan.Controller.Utils.Point;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class ArrowModule : IArrowModule
    {
        private readonly IBoardModel Model;
        private readonly List<Point> Arrows;

        public ArrowModule(IBoardModel model)
        {
            this.Model = model;
            // Must run after Model is assigned, because MapArrows reads its dimensions and tiles.
            Arrows = MapArrows();
        }

        public int GetDirection(Point position)
        {
            if (position.x < 0 || position.x >= Model.Dimension.x || position.y < 0 ||
                position.y >= Model.Dimension.y)
                return 0;

            return Model.GetTile(position.x, position.y).Arrow;
        }

        public bool IsArrow(Point position)
        {
            return GetDirection(position) != 0;
        }

        public bool IsAnyEmpty()
        {
            for (int i = 0; i < Arrows.Count; i++)
            {
                Point point = Arrows[i];
                // An arrow counts as empty only when its tile is not blocked and no field occupies
                // it.
                if (!this.Model.GetTile(point.x, point.y).IsBlocked && this.Model.GetField(point.x, point.y) == null)
                {
                    return true;
                }
            }

            return false;
        }

        private List<Point> MapArrows()
        {
            List<Point> arrows = new List<Point>();
            for (int i = 0; i < Model.Dimension.x; i++)
            {
                for (int j = 0; j < Model.Dimension.y; j++)
                {
                    ITileModel tile = Model.GetTile(i, j);
                    if (tile.Arrow > 0)
                        arrows.Add(tile.Position);
                }
            }

            return arrows;
        }
    }
}
