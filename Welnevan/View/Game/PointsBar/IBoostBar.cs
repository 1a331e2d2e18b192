/*
 * Declares a bar with a settable GameObject and float progress, plus an extra boost that takes a
 * completion callback.
 */
using System;
using UnityEngine;

namespace Welnevan.View.Game.PointsBar
{
    public interface IBoostBar
    {
        GameObject GameObject { get; set; }
        void Destroy();
        void SetProgress(float value);
        void ExtraBoost(Action finish);
    }
}
