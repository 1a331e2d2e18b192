/*
 * Highlights the arrow tile under the player's pointer: ShowHit swaps that tile's sprite for the
 * hit variant in the arrow's direction, and HideHit or a move to another point puts the plain
 * arrow sprite back. currentPoint and arrow together track the one highlighted tile, with (-1, -1)
 * and a null arrow meaning none.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller {
    public class ArrowIndicator: IArrowIndicator {
        const int outOfViewPoint = -1;
        
        readonly IBoardView view;
        readonly IBoardModel model;

        GameObject arrow;

        Point currentPoint = new Point(outOfViewPoint, outOfViewPoint);

        public ArrowIndicator(IBoardView view, IBoardModel model) {
            this.view = view;
            this.model = model;
        }

        /// <summary>
        /// With no highlighted tile this does nothing; otherwise the plain arrow sprite for
        /// currentPoint is restored before the state is cleared.
        /// </summary>
        public void HideHit() {
            if (arrow == null) {
                return;
            }

            (arrow.GetComponent<SpriteRenderer>()).sprite = view.SpriteFactoryService.GetDynamic(GetArrowSpriteOfCurrentPoint());
            currentPoint.Set(outOfViewPoint, outOfViewPoint);
            arrow = null;
        }

        public void ShowHit(Point point) {
            // Repeated hits on the same point return early, so the tile is not fetched and
            // re-sprited on every input event.
            if (currentPoint == point) {
                return;
            }

            // Restores the previously highlighted tile before moving on, so at most one tile shows
            // the hit sprite.
            if (arrow != null) {
                (arrow.GetComponent<SpriteRenderer>()).sprite = view.SpriteFactoryService.GetDynamic(GetArrowSpriteOfCurrentPoint());
            }

            currentPoint.Set(point.x, point.y);
            AnimateArrowHit(point);
        }

        void AnimateArrowHit(Point point)
        {
            int arrowDirection = model.ArrowModule.GetDirection(point);
            arrow = view.TileCreator.GetTile(point, 0.6001F);

            arrow.GetComponent<SpriteRenderer>().sprite =
                view.SpriteFactoryService.GetDynamic(view.SpriteFactoryService.GetSpriteByDirection(arrowDirection, "arrowHit/ArrowHit.prefab"));
        }

        /// <summary>
        /// Looks up the plain arrow sprite for the highlighted point's direction, so it must run
        /// before currentPoint is overwritten or reset.
        /// </summary>
        string GetArrowSpriteOfCurrentPoint() {
            return view.SpriteFactoryService.GetSpriteByDirection(model.ArrowModule.GetDirection(currentPoint), "arrow/Arrow.prefab");
        }
    }
}
