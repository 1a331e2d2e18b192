/*
 * Creates the HUD for the editor's test game from the game's own HUD prefab and places it on the
 * canvas. From that prefab it keeps only the blend and the two icon containers. ShowBlend and
 * HideBlend move the blend over or under the HUD's other children, and the settings mode is only
 * stored.
 */
using System.Collections.Generic;
using UnityEngine;
using Welnevan.Controller.Services;
using Welnevan.View;
using Welnevan.View.Elements;

namespace Welnevan.CarEditor.View
{
    /// <summary>
    /// The level editor's HUD over the test game: the blend that darkens the board behind a popup. The editor shows
    /// none of the game's HUD elements (top bar, icons, settings ring, throbber): they belong to the player's
    /// progress, which the editor has not.
    /// </summary>
    public class EditorCarView : BaseGui, ICarView
    {
        /// <summary>
        /// Found as the prefab's child "Blend"; it is hidden until ShowBlend is called.
        /// </summary>
        private readonly GameObject Blend;
        private readonly List<ICarViewElement> elements = new List<ICarViewElement>();

        /// <summary>
        /// Starts as DEFAULT and changes only through SetSettingsMode.
        /// </summary>
        public CarView.SettingsMode Mode { get; private set; }
        public IThrobber Throbber { get; private set; }
        public ICarViewElement TopCoin { get; private set; }
        public ISettingsRingButton SettingsRingButton { get; private set; }
        public ISpinIcon SpinIcon { get; private set; }
        public IKeyIcon KeyIcon { get; private set; }
        public IStarRaceIcon StarRaceIcon { get; private set; }
        public ITopFuel TopFuel { get; private set; }
        public Transform LeftIconContainer { get; private set; }
        public Transform RightIconContainer { get; private set; }

        public IList<ICarViewElement> Elements
        {
            get { return elements; }
        }

        public EditorCarView(IApplicationServices services) : base(services.AudioService)
        {
            Mode = CarView.SettingsMode.DEFAULT;
            // The prefab is the game's HUD prefab (CarView.GUI), so the child names looked up
            // below must exist in it.
            go = services.PrefabFactoryService.Create(CarView.GUI);
            go.transform.SetParent(services.LayerService.GetCanvas(), false);
            Blend = getChild("Blend").gameObject;
            Blend.SetActive(false);
            LeftIconContainer = getChild("LeftIconContainer");
            RightIconContainer = getChild("RightIconContainer");
        }

        public void SetSettingsMode(CarView.SettingsMode mode)
        {
            Mode = mode;
        }

        /// <summary>
        /// Making the blend the last sibling draws it over every other child of the HUD, because
        /// Unity UI draws later siblings on top.
        /// </summary>
        public void ShowBlend(float a = 0.4f, float r = 0.0f, float g = 0.0f, float b = 0.0f)
        {
            Blend.SetActive(true);
            Blend.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Moving the blend back to the first sibling keeps it under the other children, even while
        /// it is inactive.
        /// </summary>
        public void HideBlend()
        {
            Blend.SetActive(false);
            Blend.transform.SetAsFirstSibling();
        }

        public void RebuildLeftContainerLayout()
        {
        }

        public void RebuildRightContainerLayout()
        {
        }
    }
}
