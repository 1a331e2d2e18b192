/*
 * Map with an index, an array of positions and a MapState, loaded and unloaded on demand;
 * OnMapLoaded passes the map itself.
 */
using System;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View
{
    public interface IMap
    {
        int Index { get; }

        Vector3[] Positions { get; }

        MapState State { get; }

        event Action<IMap> OnMapLoaded;

        void Load();

        void Unload();
    }
}
