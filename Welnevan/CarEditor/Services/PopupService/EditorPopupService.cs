using System;
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.CarEditor.View.Hud.Bookmark;
using Welnevan.CarEditor.View.Popup;
using Welnevan.Model.Game.Board;
using Welnevan.View;

namespace Welnevan.CarEditor.Services.PopupService
{
    /// <summary>
    /// Makes the level editor's popups, each new when asked for, in the popup layer over the editor's screens (the
    /// back button of the test game in the game's layer, over the board: one at a time, a replay's replacing the
    /// last). The seed popup closes as its Play starts the game.
    /// </summary>
    public class EditorPopupService : IEditorPopupService
    {
        private readonly IEditorServices Services;
        private BackPopup back;

        public EditorPopupService(IEditorServices services)
        {
            Services = services;
        }

        public BackPopup ShowBack()
        {
            // One back popup at a time: a replay's call destroys the last before making the next.
            if (back != null)
            {
                back.Destroy();
            }
            back = new BackPopup(Services.Controller);
            // In the game canvas rather than the popup layer, so it sits with the running board.
            back.GO.transform.SetParent(Services.LayerService.GetGameCanvas(), false);
            return back;
        }

        public GameResultPopup ShowGameResult()
        {
            return InPopupLayer(new GameResultPopup(Services.Controller));
        }

        public SavePopup ShowSaves()
        {
            return InPopupLayer(new SavePopup(Services.Controller));
        }

        public SeedPopup ShowSeeds(Action onPlayClicked)
        {
            // Declared before the lambda so the Play callback can destroy the popup it belongs to.
            SeedPopup popup = null;
            popup = InPopupLayer(new SeedPopup(Services.Controller, () =>
            {
                // Destroyed before onPlayClicked, so the game starts with the seed popup closed.
                popup.Destroy();
                onPlayClicked();
            }));
            return popup;
        }

        public TutorialEditorPopup ShowTutorial(BoardData boardData)
        {
            return InPopupLayer(new TutorialEditorPopup(Services.Controller, boardData));
        }

        public IBaseCarView ShowObjectives(IBoardPanel boardPanel, IBookmarkPanel bookmarkPanel)
        {
            return InPopupLayer(new ObjectivesPopup(Services.Controller, boardPanel, bookmarkPanel));
        }

        public IBaseCarView ShowRandomness(CarRandomness randomness)
        {
            return InPopupLayer(new RandomnessPopup(Services.Controller, randomness));
        }

        private T InPopupLayer<T>(T popup) where T : BaseGui
        {
            // false keeps the popup's local layout rather than its world position when it is
            // reparented.
            popup.GO.transform.SetParent(Services.LayerService.GetPopupCanvas(), false);
            return popup;
        }
    }
}
