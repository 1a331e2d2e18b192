/*
 * Runs the level editor screen for one board id. Show builds the board panel, the bookmark panel
 * and a seed finder, wires every button and applies the starting mode. SetMode switches between
 * the default editing layout and the seed-finder layout. Test buttons start a game through the
 * game service, using either time-based seeds or seeds already set in GameService.Seeds. When a
 * game ends, the result popup or the back popup returns to a newly created editor view for the
 * same board and mode. The isSeedMode and wasBackButtonClicked flags carry state from button
 * handlers to the game callbacks. Show must run before any handler or SetMode, because they use
 * the panels and seed finder it creates.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Welnevan.CarEditor.Controller;
using Welnevan.CarEditor.Models;
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.CarEditor.View.Hud.Bookmark;
using Welnevan.CarEditor.View.Popup;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using Welnevan.CarEditor.Services.Boards.Finder;

namespace Welnevan.CarEditor.View
{
    public class LevelEditorView : EditorView, IBaseCarView
    {
        /// <summary>
        /// These are static, so every editor view shares them. CreateBoard assigns them to each
        /// test board it builds, so they are shared across instances.
        /// </summary>
        public static int BoostPoints = int.MaxValue;
        public static List<int> BoostPool = new List<int>() {1, 1, 1};

        private readonly int boardId;
        private BackPopup backPopup;

        /// <summary>
        /// Set by the back popup so the game-end callbacks skip the result popup. Those callbacks
        /// reset it to false after each game.
        /// </summary>
        private bool wasBackButtonClicked = false;
        private IBoardPanel boardPanel;
        private IBookmarkPanel bookmarkPanel;

        private ISeedFinder seedFinder;
        /// <summary>
        /// When true, StartGame leaves GameService.Seeds as they are instead of writing time-based
        /// seeds.
        /// </summary>
        private bool isSeedMode = false;
        /// <summary>
        /// Passed back to ShowLevelEditor when returning from a game, so the new view reopens in
        /// the same mode.
        /// </summary>
        private LevelEditorMode editorMode;
        
        public GameObject GO
        {
            get { return go; }
        }

        public LevelEditorView(IEditorController controller, int boardId, LevelEditorMode mode) : base(controller)
        {
            this.boardId = boardId;
            editorMode = mode;
            go = controller.Services.PrefabFactoryService.Create("EditorPanel");
        }

        public BoardData BoardData
        {
            // The board is fetched from the service on every access rather than cached.
            get { return controller.Services.BoardEditorService.GetBoard(boardId); }
        }

        public void Show()
        {
            // The seed finder is built first because BoardPanel takes it as a constructor
            // argument.
            seedFinder = new SeedFinder(BoardData, getChild("InfoText").GetComponent<Text>(), controller.WebGlExtension);
            boardPanel = new BoardPanel(getChild("ViewRect").gameObject, boardId, controller, seedFinder);

            var text = getChild("ImportButton/Text").gameObject;
            // Swaps the import button's label between its two texts, the same toggle that
            // ChangeImportButton performs.
            text.GetComponentInChildren<Text>().text = text.GetComponentInChildren<Text>().text == "Pokaz import" ? "Chowaj import" : "Pokaz import";
            bookmarkPanel = new BookmarkPanel(boardPanel, getChild("ObjectsPanel/Chooser"), getChild("ObjectsPanel/Objects"), controller.Services.PrefabFactoryService, controller.Services.SettingsService, controller.Services.SpriteFactoryService);
            AddClickListeners();
            // Called last because it uses seedFinder, boardPanel and bookmarkPanel.
            SetMode(editorMode);
        }

        private void AddClickListeners()
        {
            addOnClickEvent("ObjectivesButton", () =>
            {
                controller.Services.PopupService.ShowObjectives(boardPanel, bookmarkPanel).Show();
            });
            addOnClickEvent("ImportButton", ChangeImportButton);
            addOnClickEvent("RandomnessButton",
                () => { controller.Services.PopupService.ShowRandomness(BoardData.Randomness).Show(); });

            addOnClickEvent("SeedTestButton", OnSeedTestClicked);
            addOnClickEvent("TutorialButton", () => controller.Services.PopupService.ShowTutorial(BoardData).Show());

            addOnClickEvent("Panel/Save", () => { controller.Services.PopupService.ShowSaves().Show(); });
            addOnClickEvent("Panel/Test", StartRandomizedGame);
            addOnClickEvent("Panel/TestFinder", StartSeedFinderGame);
            addOnClickEvent("Panel/Exit", () => controller.Services.ViewService.ShowLevelChooser().Show());
            addOnClickEvent("FindSeedButton", OnFindSeedClicked);
            addOnClickEvent("ExitSeedFinderButton", OnExitSeedFinderClicked);
            addOnClickEvent("ShowSeedButton", OnShowSeedClicked);
        }

        private void ChangeImportButton()
        {
            var text = getChild("ImportButton/Text").gameObject;
            text.GetComponentInChildren<Text>().text = text.GetComponentInChildren<Text>().text == "Pokaz import" ? "Chowaj import" : "Pokaz import";
            // Besides flipping the label, the click asks the converter service for its data.
            controller.Services.ConverterService.GetData();
        }

        private void OnSeedTestClicked()
        {
            // Set before the seeds popup opens, so StartGame, when passed as the popup's callback,
            // does not overwrite GameService.Seeds.
            isSeedMode = true;
            controller.Services.PopupService.ShowSeeds(StartGame).Show();
        }

        private void OnFindSeedClicked()
        {
            SetMode(LevelEditorMode.SeedFinder);
        }

        private void OnExitSeedFinderClicked()
        {
            SetMode(LevelEditorMode.Default);
        }

        private void OnShowSeedClicked()
        {
            controller.WebGlExtension.ShowPopup(seedFinder.Seed);
        }

        private void StartRandomizedGame()
        {
            // Clearing the flag makes StartGame write fresh time-based seeds.
            isSeedMode = false;
            StartGame();
        }

        private void StartSeedFinderGame()
        {
            // The board seed comes from the finder and the car seed from the current millisecond.
            // In seed-finder mode SetMode has already set isSeedMode, so StartGame keeps these
            // values.
            controller.Services.GameService.Seeds.Board = seedFinder.Seed;
            controller.Services.GameService.Seeds.Car = System.DateTime.Now.Millisecond;
            StartGame();
        }

        private void StartGame()
        {
            // The game view is shown on the next update. The back popup is created right away, and
            // the game itself starts two frames later.
            IGameView gameView = controller.Services.ViewService.ShowGame("Board/BoardBgMain1");
            controller.Services.TweenService.CallOnNextUpdate((ITween t) => { gameView.Show(); });
            CreateBackPopup();
            
            if (!isSeedMode)
            {
                // DateTime.Millisecond is 0 to 999, so only 1000 seeds are possible. For example,
                // at 12:00:05.347 the board seed is "347" and the car seed is 347.
                controller.Services.GameService.Seeds.Board = System.DateTime.Now.Millisecond.ToString();
                controller.Services.GameService.Seeds.Car = System.DateTime.Now.Millisecond;
            }
            
            controller.Services.TweenService.CallOnFrame(2, (ITween t) =>
            {
                controller.Services.GameService.StartGame(gameView, CreateBoard(),
                    ShowGameSuccessResultPopup, ShowGameFailResultPopup);
            });
        }

        private Model.Game.Objects.Board CreateBoard()
        {
            // A fresh Board is built from the current BoardData for every test run.
            return new Model.Game.Objects.Board(BoardData) {boostPoints = BoostPoints, boostPool = BoostPool};
        }

        private void CreateBackPopup()
        {
            backPopup = controller.Services.PopupService.ShowBack();
            backPopup.SetData(() =>
            {
                // Back clicks are ignored while any process is still running.
                if (controller.Services.ProcessService.Processes.Count != 0)
                {
                    return;
                }
                ShowEditorView();
                // The flag is set before Finish, so that if finishing the model triggers a
                // game-end callback, that callback skips the result popup.
                wasBackButtonClicked = true;
                controller.Services.GameService.Model.Finish();
                controller.Services.CarView.HideBlend();
            });
        }

        private void ShowGameFailResultPopup()
        {
            if (!wasBackButtonClicked)
            {
                // The result popup offers a return to the editor or a replay through StartGame,
                // which keeps the current isSeedMode.
                controller.Services.PopupService.ShowGameResult().SetCallbacks(ShowEditorView, StartGame);
            }

            controller.Services.GameService.DestroyActiveGame();
            // Reset so the next game shows its result popup again. The success path below does the
            // same.
            wasBackButtonClicked = false;
        }

        private void ShowGameSuccessResultPopup()
        {
            if (!wasBackButtonClicked)
            {
                controller.Services.PopupService.ShowGameResult().SetCallbacks(ShowEditorView, StartGame);
            }

            controller.Services.GameService.DestroyActiveGame();
            wasBackButtonClicked = false;
        }

        private void ShowEditorView()
        {
            if (backPopup != null)
            {
                // backPopup stays null until a game has been started.
                backPopup.Destroy();
            }

            // Shows a new editor view for the same board and mode instead of reusing this
            // instance.
            controller.Services.ViewService.ShowLevelEditor(BoardData.Id, editorMode).Show();
        }

        private void SetMode(LevelEditorMode mode)
        {
            // Default mode shows the seed test, find seed and test buttons, hides the finder
            // buttons, exits the seed finder, refreshes the board and opens the colors bookmark.
            // Any other mode hides those three buttons, shows the exit, finder-test and show-seed
            // buttons, starts the finder and opens the seed finder bookmark.
            editorMode = mode;
            
            if (mode == LevelEditorMode.Default)
            {
                isSeedMode = false;
                getChild("SeedTestButton").gameObject.SetActive(true);
                getChild("FindSeedButton").gameObject.SetActive(true);
                getChild("Panel/Test").gameObject.SetActive(true);

                getChild("ExitSeedFinderButton").gameObject.SetActive(false);
                getChild("Panel/TestFinder").gameObject.SetActive(false);
                getChild("ShowSeedButton").gameObject.SetActive(false);

                seedFinder.Exit();
                boardPanel.ExecuteAction(BoardPanelActionType.REFRESH);
                bookmarkPanel.SetBookmark(BookmarkTypes.COLORS);
            }
            else
            {
                isSeedMode = true;
                
                getChild("SeedTestButton").gameObject.SetActive(false);
                getChild("FindSeedButton").gameObject.SetActive(false);
                getChild("Panel/Test").gameObject.SetActive(false);

                getChild("ExitSeedFinderButton").gameObject.SetActive(true);
                getChild("Panel/TestFinder").gameObject.SetActive(true);
                getChild("ShowSeedButton").gameObject.SetActive(true);

                seedFinder.Start();
                bookmarkPanel.SetBookmark(BookmarkTypes.SEED_FINDER);
            }
        }
    }
}
