/*
 * Places a hand GameObject at a board tile or at a Vector2 position with an optional flip, each
 * with an optional rotation, and hides it with Undraw.
 */
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.TutorialService
{
    public interface IHandDrawer
    {
        GameObject GO { get; }

        void Draw(Point position, IBoardView boardView, Vector3? rotation = null);

        void Draw(Vector2 position, bool shouldFlip, Vector3? rotation = null);


        void Undraw();
    }
}
