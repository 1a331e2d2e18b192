/*
 * Indexes the board's tiles by sign value once, at construction, and answers direction queries.
 * GetDirection reads a single tile's sign, and GetTilesByDirection returns all tiles with a given
 * sign.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller {
    public class SignHelper: ISignHelper {
        readonly IBoardModel Model;

        readonly Dictionary<int, List<ITileModel>> SignModels;

        public bool IsAnySign { get; private set; }

        public SignHelper(IBoardModel model) {
            Model = model;
            // The map is built once, so sign changes after construction are reflected neither in
            // it nor in IsAnySign.
            SignModels = MapSignModels();
        }

        public int GetDirection(Point position) {
            ITileModel tile = Model.GetTile(position.x, position.y);
            if (tile == null) {
                // A position without a tile reports 0, the same value as a tile without a sign.
                return 0;
            }

            return tile.Sign;
        }

        public List<ITileModel> GetTilesByDirection(int direction) {
            // Only keys 1 to 4 exist; any other direction throws KeyNotFoundException.
            return SignModels[direction];
        }

        Dictionary<int, List<ITileModel>> MapSignModels() {
            Dictionary<int, List<ITileModel>> map = new Dictionary<int, List<ITileModel>>();
            for (int i = 1; i <= 4; i++) {
                map.Add(i, new List<ITileModel>());
            }

            for (int x = 0; x < Model.Dimension.x; x++) {
                for (int y = 0; y < Model.Dimension.y; y++) {
                    ITileModel tile = Model.GetTile(x, y);
                    // Every positive sign must be 1 to 4 to find its list; zero means no sign.
                    if (tile.Sign > 0) {
                        map[tile.Sign].Add(tile);
                        IsAnySign = true;
                    }
                }
            }

            return map;
        }
    }
}
