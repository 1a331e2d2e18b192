/*
 * Banner GameObject with a y value that is placed by ShowAt, refreshed, and destroyed.
 */
using UnityEngine;

namespace Welnevan.View
{
    public interface IEpisodeBanner
    {
        GameObject Go { get; }
        float y { get; }

        void ShowAt(float v);

        void Refresh();

        void Destroy();
    }
}
