/*
 * Declares a star progress bar that is set up with on and off sprites. Its stars are activated one
 * type at a time and cleared together, and its progress is a float.
 */
using Welnevan.Controller.Services.Game.Controller;
using UnityEngine;

namespace Welnevan.View.Game.PointsBar
{
    public interface IStarBar
    {
        void ActivateStar(StarType star);
        void DeactivateStars();
        void SetProgress(float value);
        void Destroy();
        void Setup(Sprite spriteOn, Sprite spriteOff);
        void AnimateScrollbar();
    }
}
