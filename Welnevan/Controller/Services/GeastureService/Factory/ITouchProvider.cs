/*
 * Supplies the current Unity touches and whether any touch is present.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.GeastureService.Factory
{
    public interface ITouchProvider
    {
        bool IsAnyTouch { get; }

        Touch[] Touches { get; }
    }
}
