/*
 * Keeps one map of the episode map in step with the map service: it reads the node positions from
 * the map's data when constructed, loads the art asynchronously on Load, and on arrival builds one
 * MapButton per position plus the avatars standing on them. State moves UNLOADED → LOADING →
 * LOADED and back through Unload. A map unloaded while its art is still on the way goes to
 * INTERUPTED, so that the late art is thrown away. MapManager drives Load and Unload, and
 * MapElement reads State and GetButton to place itself beside a node.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// One map of the episode map: its art, loaded from the maps bundle, its level nodes and the
    /// avatars standing on them. The art would hold the node positions; here they are read from
    /// the map's data, Resources/Maps/&lt;asset&gt;: the nodes in order of their levels, each in art
    /// pixels from the bottom-left of the map (see MapPositionProvider).
    /// </summary>
    public class Map : IMap
    {
        /// <summary>
        /// Folder under Resources holding each map's node data, named by the map's asset.
        /// </summary>
        public const string MapDataPath = "Maps/";

        private readonly ICarServices Services;
        private readonly IMapInfoProvider Provider;
        private readonly List<IMapButton> buttons = new List<IMapButton>();
        private readonly List<IMapAvatar> avatars = new List<IMapAvatar>();

        private GameObject go;

        public int Index { get; private set; }

        public Vector3[] Positions { get; private set; }

        public MapState State { get; private set; }

        public GameObject GO
        {
            get { return go; }
        }

        public event Action<IMap> OnMapLoaded;

        public Map(ICarServices services, int mapIndex, IMapInfoProvider provider)
        {
            Services = services;
            Index = mapIndex;
            Provider = provider;
            State = MapState.UNLOADED;
            Positions = ReadPositions();
        }

        public void Load()
        {
            // A second Load while loading or loaded would start another asset request and build
            // the nodes twice.
            if (State == MapState.LOADED || State == MapState.LOADING)
            {
                return;
            }

            State = MapState.LOADING;
            Services.AssetBundleService.CreateAsyncMap(Provider.GetAssetPath(Index), OnArtLoaded);
        }

        public void Unload()
        {
            // The art cannot be cancelled, so the map is only marked here; OnArtLoaded destroys
            // the art when it arrives.
            if (State == MapState.LOADING)
            {
                State = MapState.INTERUPTED;
                return;
            }

            if (State != MapState.LOADED)
            {
                return;
            }

            // The elements holder is told first, while the nodes and art still exist.
            Services.MapService.ElementsHolder.OnMapHidden(Index);
            avatars.ForEach(avatar => avatar.Destroy());
            // When the player's avatar stood on this map, the avatar controller's own object goes
            // with it.
            if (avatars.Exists(avatar => avatar is PlayerMapAvatar))
            {
                Services.MapService.AvatarController.Destroy();
            }
            avatars.Clear();
            buttons.ForEach(button => button.Destroy());
            buttons.Clear();

            UnityEngine.Object.Destroy(go);
            go = null;
            State = MapState.UNLOADED;
        }

        /// <summary>The node of this level, if this map holds it.</summary>
        public IMapButton GetButton(int level)
        {
            return buttons.Find(button => button.Index == level);
        }

        /// <summary>The node whose object this is, if this map holds it.</summary>
        public IMapButton GetButton(GameObject nodeObject)
        {
            return buttons.Find(button => button.GO == nodeObject);
        }

        private void OnArtLoaded(GameObject art)
        {
            // Art arriving for a map that was unloaded meanwhile is destroyed at once; an
            // interrupted map returns to UNLOADED so a later Load can start again.
            if (State != MapState.LOADING)
            {
                UnityEngine.Object.Destroy(art);
                if (State == MapState.INTERUPTED)
                {
                    State = MapState.UNLOADED;
                }
                return;
            }

            go = art;
            go.name = "Map_" + Index;
            // Puts the art's bottom edge at this map's height in the stack, keeping the prefab's
            // z.
            go.transform.position = new Vector3(0, MapPositionProvider.MapBottom(Index), go.transform.position.z);

            var start = Provider.GetStartIndex(Index);
            for (int i = 0; i < Positions.Length; i++)
            {
                // Node i is level start + i, so with start 40 the fourth position (i = 3) becomes
                // level 43.
                var button = new MapButton(Services, go, start + i, Positions[i]);
                buttons.Add(button);
                Services.MapService.AvatarCreator.Create(avatars, button.GO, button.Index);
            }

            // LOADED is set before the listeners run, because MapElement.Show only places itself
            // on a loaded map.
            State = MapState.LOADED;
            Services.MapService.ElementsHolder.OnMapShown(Index);

            if (OnMapLoaded != null)
            {
                OnMapLoaded(this);
            }
        }

        /// <summary>
        /// Runs in the constructor, so Positions exist before any load; the world positions use the
        /// camera's size at that moment.
        /// </summary>
        private Vector3[] ReadPositions()
        {
            var asset = Provider.GetAssetPath(Index);
            var text = Resources.Load<TextAsset>(MapDataPath + asset);
            var data = text == null ? null : JSON.Parse<MapData>(text.text);
            if (data == null || data.nodes == null)
            {
                Debug.LogError("No node positions for map " + asset + " at Resources/" + MapDataPath + asset);
                return new Vector3[0];
            }

            var count = Provider.GetElementCount(Index);
            if (data.nodes.Count != count)
            {
                Debug.LogError("Map " + asset + " has " + data.nodes.Count + " nodes, the settings give " + count);
            }

            // On a mismatch the smaller count wins: 20 nodes in the settings and 18 in the data
            // give 18 nodes.
            var positions = new Vector3[Mathf.Min(count, data.nodes.Count)];
            for (int i = 0; i < positions.Length; i++)
            {
                positions[i] = MapPositionProvider.ToWorld(Index, data.nodes[i].x, data.nodes[i].y);
            }
            return positions;
        }

        /// <summary>The map's data: its level nodes, in art pixels from the bottom-left of the map.</summary>
        public class MapData
        {
            public List<MapNode> nodes;
        }

        /// <summary>
        /// One node: x from the left edge and y from the bottom edge of the art, in art pixels.
        /// </summary>
        public class MapNode
        {
            public float x;
            public float y;
        }
    }
}
