using System.Collections.Generic;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
    /// <summary>
    /// What the settings tell of the maps (BoardMap): in order of their first level, how many
    /// level nodes each map holds, the level of its first node and the asset of its art.
    /// Node i of map m is the level GetStartIndex(m) + i.
    /// </summary>
    public class MapInfoProvider : IMapInfoProvider
    {
        private readonly List<BoardMap> Maps;

        public MapInfoProvider(IEnumerable<BoardMap> maps)
        {
            // Null settings give a provider with no maps.
            Maps = maps == null ? new List<BoardMap>() : new List<BoardMap>(maps);
            // Map indices follow the order of first levels, whatever the settings' order.
            Maps.Sort((a, b) => a.position.CompareTo(b.position));
        }

        public int GetElementCount(int map)
        {
            return Maps[map].size;
        }

        public int GetMapCount()
        {
            return Maps.Count;
        }

        public int GetStartIndex(int index)
        {
            return Maps[index].position;
        }

        public string GetAssetPath(int index)
        {
            return Maps[index].asset;
        }

        public int GetMapIndex(int level)
        {
            // This takes the last map whose first level is not above the level. With maps starting
            // at 1, 21 and 41, level 30 gives map 1. Any level below the second map's start, even
            // one below the first, gives 0.
            for (int i = Maps.Count - 1; i > 0; i--)
            {
                if (level >= Maps[i].position)
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
