using System;
using System.Collections.Generic;
using Welnevan.View;
using Welnevan.View.Elements;

namespace Welnevan.Controller.Services.ViewService
{
    /// <summary>
    /// Shows one view at a time (the map, a happening, a mini episode, or a game of one of them):
    /// the view shown before is destroyed first. Each view names in its ViewVisibleElements
    /// attribute the HUD elements (CarView) it shows; the others are hidden. The back key goes
    /// to the shown view, which answers which quit popup to open, if any.
    /// </summary>
    public class CarViewService : ICarViewService
    {
        private readonly ICarServices Services;

        private ICarView carView;
        /// <summary>
        /// The view shown last. It stays null until the first Show.
        /// </summary>
        private IBaseCarView current;

        /// <summary>The HUD over the views; made by Init, or on first use.</summary>
        public ICarView CarView
        {
            get
            {
                if (carView == null)
                {
                    carView = new CarView(Services);
                }
                return carView;
            }
            set { carView = value; }
        }

        public CarViewService(ICarServices services)
        {
            Services = services;
        }

        public void Init()
        {
            if (carView == null)
            {
                carView = new CarView(Services);
            }
        }

        public IGameView ShowGame(string backgroundPrefab)
        {
            return Show(() => new DefaultGameView(Services, backgroundPrefab));
        }

        public IMapView ShowMap()
        {
            return Show(() => new MapView(Services));
        }

        public IHappeningView ShowHappening()
        {
            return Show(() => new HappeningView(Services));
        }

        public IMiniEpisodeView ShowMiniEpisode()
        {
            return Show(() => new MiniEpisodeView(Services));
        }

        public IGameView ShowHappeningGame()
        {
            return Show(() => new HappeningGameView(Services));
        }

        public IGameView ShowMiniEpisodeGame()
        {
            return Show(() => new MiniEpisodeGameView(Services));
        }

        public void OnBackClicked()
        {
            // Before any view is shown the back key does nothing.
            if (current == null)
            {
                return;
            }

            // Any other answer from Back opens no popup.
            switch (current.Back())
            {
                case CarViewType.QuitGamePopup:
                    Services.PopupService.ShowQuitLevel();
                    break;
                case CarViewType.QuitAppPopup:
                    Services.PopupService.ShowQuitApp();
                    break;
            }
        }

        private T Show<T>(Func<T> create) where T : IBaseCarView
        {
            // The old view is destroyed before the new one is created, so two views never exist at
            // once.
            if (current != null)
            {
                current.Destroy();
                current = null;
            }

            T view = create();
            current = view;
            ShowVisibleElements(view.GetType());
            return view;
        }

        private void ShowVisibleElements(Type viewType)
        {
            var visible = new HashSet<string>();
            // Inherit is true, so attributes on base view classes count too. Several attributes
            // add up. With none, every HUD element is hidden.
            var attributes = (ViewVisibleElementsAttribute[])viewType.GetCustomAttributes(typeof(ViewVisibleElementsAttribute), true);
            foreach (ViewVisibleElementsAttribute attribute in attributes)
            {
                visible.UnionWith(attribute.Values);
            }

            // Only a CarView of this exact class receives the set. A HUD of another type gets
            // Show/Hide alone.
            var hud = CarView as CarView;
            if (hud != null)
            {
                hud.SetViewElements(visible);
            }

            foreach (ICarViewElement element in CarView.Elements)
            {
                // Names are matched exactly and case-sensitively.
                if (visible.Contains(element.Name))
                {
                    element.Show();
                }
                else
                {
                    element.Hide();
                }
            }
        }
    }
}
