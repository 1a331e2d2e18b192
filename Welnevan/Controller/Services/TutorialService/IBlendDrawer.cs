/*
 * Draws a blend over a board view and removes it with Undraw; the blend can cover a list of
 * visible tiles, a single tile, or the whole view.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.TutorialService
{
    /// <summary>
    /// Size used by the single-tile and whole-view draws, both of which default to Medium.
    /// </summary>
    public enum BlendDrawerSize
    {
        Medium,
        Full
    }

    public interface IBlendDrawer
    {
        void Draw(List<Point> visibleTiles, IBoardView boardView);

        void Draw(Point tile, IBoardView boardView, BlendDrawerSize size = BlendDrawerSize.Medium);

        void Draw(IBoardView view, BlendDrawerSize size = BlendDrawerSize.Medium);

        void Undraw();
    }
}
