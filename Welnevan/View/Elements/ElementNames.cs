/*
 * Holds fixed string keys for the top bar, settings buttons, throbber and the icons shown in the
 * interface. Each value is spelled exactly like its constant's name, so code can share one
 * identifier instead of repeating literals.
 */
using UnityEngine;

namespace Welnevan.View.Elements
{
    public static class ElementNames
    {
        /// <summary>
        /// Changing a value here changes the string every user of the constant receives, while the
        /// constant name stays the same.
        /// </summary>
        public const string SettingsRingButton = "SettingsRingButton";
        public const string SettingsButton = "SettingsButton";
        public const string TopBar = "TopBar";
        public const string Throbber = "Throbber";
        public const string TopCoin = "TopCoin";
        public const string TopHeart = "TopHeart";
        public const string FbInviteIcon = "FbInviteIcon";
        public const string SpinIcon = "SpinIcon";
        public const string PromoIcon = "PromoIcon";
        public const string HappeningIcon = "HappeningIcon";
        public const string KeyIcon = "KeyIcon";
        public const string StarRaceIcon = "StarRaceIcon";
        public const string FreeBoostIcon = "FreeBoostIcon";
        public const string MegaBoostIcon = "MegaBoostIcon";
        public const string InviteIcon = "InviteIcon";
        public const string MiniEpisodeIcon = "MiniEpisodeIcon";
        public const string MiniEpisodeTopBar = "MiniEpisodeTopBar";
    }
}
