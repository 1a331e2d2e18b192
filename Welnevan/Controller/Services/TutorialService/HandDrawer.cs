using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.PoolService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.TutorialService
{
    /// <summary>
    /// Draws the tutorial's helper hand (the pooled "tutorial/HelperHand.prefab") pointing at a tile
    /// of the board or at a position on the screen, one hand at a time, and puts it back into the
    /// pool when undrawn.
    /// </summary>
    public class HandDrawer : IHandDrawer
    {
        // In front of the board's fields and effects, and of the tutorial blend.
        public const float HandZ = -3.2f;

        private readonly IPoolService PoolService;

        public GameObject GO { get; private set; }

        public HandDrawer(IPoolService poolService)
        {
            PoolService = poolService;
        }

        public void Draw(Point position, IBoardView boardView, Vector3? rotation = null)
        {
            // A board tile is parented under the board's fields and is never flipped.
            Show(boardView.PositionProvider.GetPosition(position), false, rotation, boardView.Fields);
        }

        public void Draw(Vector2 position, bool shouldFlip, Vector3? rotation = null)
        {
            // Screen positions get no parent, so the hand sits at the scene root.
            Show(position, shouldFlip, rotation, null);
        }

        public void Undraw()
        {
            if (GO != null)
            {
                PoolService.SetObject(GO);
            }
            GO = null;
        }

        private void Show(Vector2 position, bool shouldFlip, Vector3? rotation, Transform parent)
        {
            // Returns any hand already shown to the pool, so only one hand is out at a time.
            Undraw();

            GO = PoolService.GetObject(PrefabUtils.TUTORIAL_HAND);
            Transform hand = GO.transform;
            hand.SetParent(parent, false);
            hand.position = new Vector3(position.x, position.y, HandZ);
            // A null rotation means no rotation.
            hand.rotation = Quaternion.Euler(rotation.HasValue ? rotation.Value : Vector3.zero);
            // A negative x scale mirrors the hand horizontally.
            hand.localScale = new Vector3(shouldFlip ? -1f : 1f, 1f, 1f);
        }
    }
}
