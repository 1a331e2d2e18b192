/*
 * Builds the board background in one Process call. First, every field gets a light or dark
 * checkerboard tile, plus a rounded frame if any of its four direct neighbours is empty. The
 * finished background is then rendered into one textured object, which is offset along x by the
 * layer width times Index. The separate background children go back to the pool, and the texture
 * takes their place. Finally, the main camera is moved one layer width further along x, keeping
 * the y and z it had at the start.
 */
using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Background;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class CreateBackgroundProcess : IProcess
    {
        private readonly IApplicationServices Services;
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        private readonly int Index;

        private bool completed = false;

        /// <summary>
        /// Parser can be replaced after construction. A FrameParser is used by default.
        /// </summary>
        public IFrameParser Parser { get; set; }

        public CreateBackgroundProcess(IApplicationServices services, IBoardModel model, IBoardView view, int index = 0)
        {
            Services = services;
            Model = model;
            View = view;
            Index = index;
            Parser = new FrameParser();
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            // The camera's y and z are read before anything changes, so only x is moved at the
            // end.
            float backgroundCameraYPosition = CameraUtils.main.transform.position.y;
            float backgroundCameraZPosition = CameraUtils.main.transform.position.z;

            foreach(FieldData data in Model.Data.Fields)
            {
                Point point = new Point(data.PositionX, data.PositionY);
                View.TileCreator.AddBackground(GetTileResource(point.x, point.y), point);
                // Only the four direct neighbours decide whether a frame is added. FillArray then
                // also looks at the diagonals to shape it.
                if(IsAnyNeighbourEmpty(point))
                {
                    AddFrame(Model.GetTile(point.x, point.y), point);
                }
            }

            // For example, with a layer width of 10 and Index 1, the background is rendered at x =
            // 10 and the camera ends at x = 20.
            Vector3 position = new Vector3(Services.LayerService.GetDimensions().x * Index, 0, 0);
            GameObject unbakedTexture = Services.RendererBackground.RenderToTexture(
                View.TileCreator.GetBackground(), position
            );

            // The same offset is also added to the returned object's own position.
            unbakedTexture.transform.position += position;
            {
                Transform backgroundTransform = View.TileCreator.GetBackground().transform;
                // Children are visited from last to first, so the indices stay valid if returning
                // a child to the pool detaches it.
                for (int i = backgroundTransform.childCount - 1; i >= 0; i--)
                {
                    Services.PoolService.SetObject(backgroundTransform.GetChild(i).gameObject);
                }

                // Passing true keeps the texture's world position while it is moved under the
                // background.
                unbakedTexture.transform.SetParent(backgroundTransform, true);
            }

            CameraUtils.main.transform.position = new Vector3(Services.LayerService.GetDimensions().x * (Index + 1), backgroundCameraYPosition, backgroundCameraZPosition);
            completed = true;
        }

        /// <summary>
        /// This is one 3×3 buffer shared by every AddFrame call. Index [1,1], the tile itself, is
        /// never written and stays false.
        /// </summary>
        private readonly bool[,] array = new bool[3, 3];

        private void AddFrame(ITileModel tile, Point point)
        {
            var frame = Services.PoolService.GetObject("Board/FrameRounded.prefab", true);
            // The eight neighbour cells are overwritten before each Parse, so no values carry over
            // from the previous frame.
            FillArray(tile.Position.x, tile.Position.y);
            Parser.Parse(frame, IsDark(tile.Position.x, tile.Position.y), array);
            View.TileCreator.AddFrame(frame, point);
        }

        private void FillArray(int x, int y)
        {
            // The first index is the x offset plus 1 and the second is the y offset plus 1. For
            // example, [0,0] is (x-1, y-1) and [2,1] is (x+1, y).
            array[0,0] = IsEmptyTile(x - 1, y - 1);
            array[1,0] = IsEmptyTile(x, y - 1);
            array[2,0] = IsEmptyTile(x + 1, y - 1);

            array[0,1] = IsEmptyTile(x - 1, y);
            array[2,1] = IsEmptyTile(x + 1, y);

            array[0,2] = IsEmptyTile(x - 1, y + 1);
            array[1,2] = IsEmptyTile(x, y + 1);
            array[2,2] = IsEmptyTile(x + 1, y + 1);
        }

        private bool IsAnyNeighbourEmpty(Point point)
        {
            return IsEmptyTile(point.x - 1, point.y) || IsEmptyTile(point.x + 1, point.y) ||
                IsEmptyTile(point.x, point.y - 1) || IsEmptyTile(point.x, point.y + 1);
        }

        private string GetTileResource(int x, int y)
        {
            if (!IsDark(x, y))
            {
                return SpriteUtils.TILE_LIGHT;
            }
            else
            {
                return SpriteUtils.TILE_DARK;
            }
        }

        private bool IsDark(int x, int y)
        {
            // (0,0) and (1,1) are dark, while (1,0) is light.
            return (x + y) % 2 == 0;
        }

        private bool IsEmptyTile(int x, int y)
        {
            ITileModel tile = Model.GetTile(x, y);
            // A missing tile (null, as for coordinates with no tile) or a blocked tile both count
            // as empty.
            return tile == null || tile.IsBlocked;
        }
    }
}
