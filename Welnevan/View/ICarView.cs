/*
 * Top-level view with a settings mode changed through SetSettingsMode and read-only handles to the
 * throbber, coin, settings ring, spin, key, star race and fuel elements. It also has left and
 * right icon containers whose layouts are rebuilt on request, and a tinted blend toggled by
 * ShowBlend and HideBlend.
 */
using System.Collections.Generic;
using Welnevan.View.Elements;
using UnityEngine;

namespace Welnevan.View
{
    public interface ICarView
    {
        CarView.SettingsMode Mode { get; }
        IThrobber Throbber { get; }
        ICarViewElement TopCoin { get; }
        ISettingsRingButton SettingsRingButton { get; }
        ISpinIcon SpinIcon { get; }
        IKeyIcon KeyIcon { get; }
        IStarRaceIcon StarRaceIcon { get; }
        ITopFuel TopFuel { get; }

        IList<ICarViewElement> Elements { get; }

        Transform LeftIconContainer { get; }

        Transform RightIconContainer { get; }

        void SetSettingsMode(CarView.SettingsMode mode);

        /// <summary>
        /// With the defaults, the blend is black (r, g and b all 0) at alpha 0.4.
        /// </summary>
        void ShowBlend(float a = 0.4f, float r = 0.0f, float g = 0.0f, float b = 0.0f); 

        void HideBlend();

        void RebuildLeftContainerLayout();

        void RebuildRightContainerLayout();
    }
}
