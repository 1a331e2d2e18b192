using System;
using Welnevan.CarEditor.Models;
using Welnevan.CarEditor.View;
using Welnevan.View;

namespace Welnevan.CarEditor.Services.ViewService
{
    /// <summary>
    /// Shows the level editor's screens one at a time (the board chooser, the board editor, the test game of a
    /// board): the screen shown before is destroyed first. The screens lie in the view layer, under the HUD.
    /// </summary>
    public class EditorViewService : IEditorViewService
    {
        private readonly IEditorServices Services;

        private ICarView carView;
        private IBaseCarView current;

        public EditorViewService(IEditorServices services)
        {
            Services = services;
        }

        /// <summary>The HUD over the test game; made by Init, or on first use.</summary>
        public ICarView CarView
        {
            get
            {
                if (carView == null)
                {
                    // Made on first read, so CarView is never null, even before Init.
                    carView = new EditorCarView(Services);
                }
                return carView;
            }
            // The setter replaces the HUD without destroying the one held before.
            set { carView = value; }
        }

        public IBaseCarView Current
        {
            get { return current; }
        }

        public void Init()
        {
            if (carView == null)
            {
                carView = new EditorCarView(Services);
            }
        }

        public LevelChooserView ShowLevelChooser()
        {
            return ShowScreen(() => new LevelChooserView(Services.Controller));
        }

        public LevelEditorView ShowLevelEditor(int boardId, LevelEditorMode mode)
        {
            return ShowScreen(() => new LevelEditorView(Services.Controller, boardId, mode));
        }

        public IGameView ShowGame(string backgroundPrefab)
        {
            return Show(() => new DefaultGameView(Services, backgroundPrefab));
        }

        /// <summary>
        /// Only the chooser and the editor are moved under the view layer; the test game keeps the
        /// parent its constructor gives it.
        /// </summary>
        private T ShowScreen<T>(Func<T> create) where T : IBaseCarView
        {
            var view = Show(create);
            // With false the view keeps its local position, rotation and scale under the new
            // parent.
            view.GO.transform.SetParent(Services.LayerService.GetView(), false);
            return view;
        }

        private T Show<T>(Func<T> create) where T : IBaseCarView
        {
            // The screen before is destroyed and cleared before the next is made, so two screens
            // never live at once. If create throws, Current stays null rather than pointing at a
            // destroyed view.
            if (current != null)
            {
                current.Destroy();
                current = null;
            }

            T view = create();
            current = view;
            return view;
        }
    }
}
