using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // The level editor (scene "Editor"), driven as its user does: the game's boards in the server's REST store, the board
    // editor's palette and fields, saving and test-playing a board.
    public class EditorTests
    {
        /// <summary>
        /// The id of Board_1 on the server; BoardId + 1 opens Board_2.
        /// </summary>
        private const int BoardId = 101;

        // The server holds the game's boards from its start (those of the settings); the chooser lists them all, and its
        // search field keeps those whose name starts with the typed text.
        [Fact]
        public void TheLevelChooserListsTheGamesBoardsAndFiltersThemByATypedName()
        {
            using (var session = Session.Start(scene: Session.EditorScene))
            {
                var screen = Game.Until(session, "LevelElement");
                // Counted against the same settings file the server loads, so the expected number
                // follows the game's boards.
                Assert.Equal(Settings()["Boards"].Count(), PlayTests.Positions(screen, "LevelElement").Count);
                // The two leading spaces and " (" match only a node named exactly 101, not an id
                // such as 1010 or text that contains it.
                Assert.Contains("  " + BoardId + " (", screen);
                Assert.Contains("\"Board_1\"", screen);
                Assert.Contains("  127 (", screen);
                Assert.Contains("\"Board_27\"", screen);

                Assert.Contains("typed", session.Run("type InputField Board_2"));
                // One frame lets the filter act before the screen is read.
                screen = session.Run("frames 1") + session.Run("screen");
                // Board_2 and Board_20 to Board_29.
                Assert.Equal(11, PlayTests.Positions(screen, "LevelElement").Count);
                Assert.Contains("\"Board_20\"", screen);
                // Quoted, so Board_10 to Board_19 do not match and only the exact name counts.
                Assert.DoesNotContain("\"Board_1\"", screen);
            }
        }

        [Fact]
        public void ChoosingABoardOpensTheLevelEditorWithItsFields()
        {
            using (var session = Session.Start(scene: Session.EditorScene))
            {
                var screen = OpenBoard(session, BoardId);
                Assert.Contains("EditorPanel (", screen);
                // Board_1 is three columns of four rows.
                Assert.Contains(" 2_3 (", screen);
                Assert.DoesNotContain(" 3_0 (", screen);
                Assert.DoesNotContain("SimplePanel (", screen);
            }
        }

        [Fact]
        public void AFieldChangedWithTheBoardPanelsModifierIsSavedOnTheServer()
        {
            using (var session = Session.Start(scene: Session.EditorScene))
            {
                OpenBoard(session, BoardId);
                // The colours' last tool (a car of random colour and direction) on the empty field 2_2; the board's
                // last tool (an empty field) on the car at 0_1.
                Assert.Contains("clicked", session.Run("click ObjectsPanel/Objects/FieldElement"));
                // The click's output and the screen are checked together.
                var screen = session.Run("click 2_2") + session.Run("screen");
                Assert.Contains("RANDOM_COLOR RANDOM_DIRECTION", screen);
                session.Run("click Chooser/SimpleButton");
                session.Run("click ObjectsPanel/Objects/FieldElement");
                session.Run("click 0_1");
                session.Run("click Panel/Save");
                screen = Game.Until(session, "ButtonOk");
                // The editor's status must read exactly this string once the save went through.
                Assert.Equal("Plansza zapisana", PlayTests.TextOf(screen, "StatusText"));

                // Read back over HTTP from the server, not from the editor, so this proves the
                // board reached the store.
                var saved = GetBoard(session, BoardId);
                Assert.Equal("Board_1", (string)saved["name"]);
                var car = saved["Data"]["fields"].First(f => (string)f["position"] == "2_2");
                Assert.Equal("Car", (string)car["type"]);
                Assert.Equal(new[] { "RANDOM_COLOR", "RANDOM_DIRECTION" }, car["status"].Select(t => (string)t).ToArray());
                var emptied = saved["Data"]["fields"].First(f => (string)f["position"] == "0_1");
                Assert.Equal("Empty", (string)emptied["type"]);
                // A car not clicked is still a car: only the two clicked fields changed.
                var untouched = saved["Data"]["fields"].First(f => (string)f["position"] == "1_1");
                Assert.Equal("Car", (string)untouched["type"]);

                // The chooser lists it still, and opening it again shows the saved fields.
                session.Run("click ButtonOk");
                // Back to the chooser first, so reopening loads the board from the server again.
                session.Run("click Panel/Exit");
                screen = OpenBoard(session, BoardId);
                Assert.Contains("RANDOM_COLOR RANDOM_DIRECTION", screen);
            }
        }

        [Fact]
        public void TestingABoardPlaysItAndTheResultPopupShows()
        {
            using (var session = Session.Start(scene: Session.EditorScene))
            {
                OpenBoard(session, BoardId);
                session.Run("click Panel/Test");
                Game.Until(session, "GameView");
                // The board drives in: its arrows take taps once the entry is over.
                session.Run("seconds 3");
                var screen = session.Run("screen");
                Assert.Equal(3, PlayTests.Columns(screen).Count);
                // Board_1 allows one move, so a single tap ends the game.
                Assert.Equal("1", PlayTests.TextOf(screen, "MovesLeftText_Child"));
                // The pool holds blue cars only: the third one beside the two others crashes the line, the target met.
                PlayTests.Tap(session, PlayTests.Columns(screen).Last());
                screen = Game.Until(session, "EditorGameResultPopup");
                Assert.Equal("WYGRANA", PlayTests.TextOf(screen, "ResultText"));
                Assert.Equal("0", PlayTests.TextOf(screen, "MovesLeftText_Child"));

                session.Run("click ExitButton");
                screen = Game.Until(session, "EditorPanel");
                Assert.DoesNotContain("GameView (", screen);
            }
        }

        // As a person edits a board: two palette items placed by their pictures' names, the objective's toggles and the
        // tutorial's dropdown set, a seed test played, replayed and left, the board saved; opened again, all is kept.
        [Fact]
        public void ABoardEditedByThePalettePopupsAndASeedTestIsSavedAsSet()
        {
            using (var session = Session.Start(scene: Session.EditorScene))
            {
                OpenBoard(session, BoardId);
                // A blue car (the colours' tab) on the empty field 2_2, a cone (the blockers' tab) on the empty 0_2.
                session.Run("click blue/blue");
                session.Run("click 2_2");
                session.Run("click Blokery");
                session.Run("click cone/cone");
                var screen = session.Run("click 0_2") + session.Run("screen");
                Assert.Contains("<blue/blue>", Game.Node(screen, "2_2"));
                Assert.Contains("<cone/cone>", Game.Node(screen, "0_2"));

                // The objective: three blue cars in place of the empty target.
                session.Run("click ObjectivesButton");
                // Turns the empty target off; the next two lines turn the blue target on and set
                // its count to 3.
                session.Run("click Target_Empty");
                session.Run("click Target_Blue");
                session.Run("type Target_Blue 3");
                screen = session.Run("screen");
                // The toggled-off target keeps its old input, which shows the toggle alone
                // decides.
                Assert.Contains("\"Target_Empty\" [Input \"1\"] [Toggle off]", screen);
                Assert.Contains("\"Target_Blue\" [Input \"3\"] [Toggle on]", screen);
                session.Run("click ButtonOk");
                session.Run("click TutorialButton");
                Assert.Contains("selected", session.Run("select Panel/Dropdown NEXT_CAR"));
                Assert.Contains("Dropdown (0, 0) [Dropdown \"NEXT_CAR\" of \"NONE\" \"DEFAULT\"", session.Run("screen"));
                session.Run("click SaveButton");

                // The seed popup's fields are there as it opens; Play closes it and the game runs with a back button.
                session.Run("click SeedTestButton");
                Assert.Contains("typed", session.Run("type FirstSeedInput 1234"));
                session.Run("click PlayButton");
                session.Run("seconds 3");
                screen = session.Run("screen");
                Assert.DoesNotContain("SeedPopup (", screen);
                // The seed test plays the board as it was edited, objective included, before
                // Panel/Save is pressed.
                Assert.Contains("<colorTarget/BlueTarget>", Game.Node(screen, "ObjectivesPanel"));
                // One move: a tap ends the game. Replay plays it again with one back button; Exit leaves none.
                PlayTests.Tap(session, PlayTests.Columns(screen).Last());
                Game.Until(session, "EditorGameResultPopup");
                session.Run("click ReplayButton");
                session.Run("seconds 3");
                screen = session.Run("screen");
                // Replay must not stack a second back popup on the first.
                Assert.Single(PlayTests.Positions(screen, "EditorGameBackPopup"));
                PlayTests.Tap(session, PlayTests.Columns(screen).Last());
                Game.Until(session, "EditorGameResultPopup");
                session.Run("click ExitButton");
                screen = Game.Until(session, "EditorPanel");
                Assert.DoesNotContain("EditorGameBackPopup (", screen);
                Assert.DoesNotContain("SeedPopup (", screen);

                session.Run("click Panel/Save");
                Game.Until(session, "ButtonOk");
                session.Run("click ButtonOk");
                var saved = GetBoard(session, BoardId)["Data"];
                // Target_Blue is saved as target id 2, with the typed count as its parameter.
                Assert.Equal(2, (int)saved["target"]["Id"]);
                Assert.Equal(3, (int)saved["target"]["parameter"]);
                // The tutorial type is stored as the enum's integer.
                Assert.Equal((int)Welnevan.Model.Tutorial.TutorialType.NEXT_CAR, (int)saved["Tutorial"]["Type"]);

                session.Run("click Panel/Exit");
                screen = OpenBoard(session, BoardId);
                Assert.Contains("<blue/blue>", Game.Node(screen, "2_2"));
                Assert.Contains("<cone/cone>", Game.Node(screen, "0_2"));
                session.Run("click ObjectivesButton");
                Assert.Contains("\"Target_Blue\" [Input \"3\"] [Toggle on]", session.Run("screen"));
                // Cancel, so looking at the reloaded objectives changes nothing.
                session.Run("click CancelButton");
                session.Run("click TutorialButton");
                Assert.Contains("[Dropdown \"NEXT_CAR\"", session.Run("screen"));
            }
        }

        // Text typed into the import panel that is no board: hiding the panel leaves the board as it was.
        [Fact]
        public void TextThatIsNoBoardInTheImportPanelLeavesTheBoardAsItWas()
        {
            using (var session = Session.Start(scene: Session.EditorScene))
            {
                var board = Game.Node(OpenBoard(session, BoardId), "ViewRect");
                session.Run("click ImportButton");
                Assert.Contains("typed", session.Run("type ImportPanel not a board"));
                // The second click hides the panel and applies its text; one frame lets that
                // happen.
                var output = session.Run("click ImportButton") + session.Run("frames 1") + session.Run("screen");
                Assert.Contains("is no board", output);
                Assert.DoesNotContain("Exception", output);
                Assert.DoesNotContain("ImportPanel (", output);
                // The board view is unchanged, node for node.
                Assert.Equal(board, Game.Node(output, "ViewRect"));
            }
        }

        // Board_1's text from its import panel pasted into Board_2's: hiding the panel shows Board_1's fields at once; a
        // panel left open goes with the editor.
        [Fact]
        public void ABoardsTextImportedIntoAnotherBoardIsShownAtOnceAndAnOpenPanelGoesWithTheEditor()
        {
            using (var session = Session.Start(scene: Session.EditorScene))
            {
                var board = Game.Node(OpenBoard(session, BoardId), "ViewRect");
                session.Run("click ImportButton");
                // The import field's quoted text, escaped quotes and backslash sequences included.
                var input = Regex.Match(session.Run("screen"), "ImportPanel .*\\[Input \"((?:[^\"\\\\]|\\\\.)*)\"\\]").Groups[1].Value;
                // Newlines become spaces so the text goes in one type command; the board text must
                // still parse with spaces in their place.
                var text = input.Replace("\\n", " ").Replace("\\\"", "\"");
                session.Run("click ImportButton");
                session.Run("click Panel/Exit");
                // Board_2 has to look different from Board_1, or showing Board_1 after the import
                // would prove nothing.
                Assert.NotEqual(board, Game.Node(OpenBoard(session, BoardId + 1), "ViewRect"));

                session.Run("click ImportButton");
                Assert.Contains("typed", session.Run("type ImportPanel " + text));
                var screen = session.Run("click ImportButton") + session.Run("frames 1") + session.Run("screen");
                Assert.Equal(board, Game.Node(screen, "ViewRect"));
                // Once the panel is hidden, the button's label is back to its show text.
                Assert.Contains("\"Pokaz import\"", Game.Node(screen, "ImportButton"));

                session.Run("click ImportButton");
                session.Run("click Panel/Exit");
                // The panel was left open when the editor closed; the chooser must not carry it.
                Assert.DoesNotContain("ImportPanel (", Game.Until(session, "LevelElement"));
            }
        }

        /// <summary>
        /// Precondition: the chooser or a screen leading to it. The board's list entry is clicked
        /// by its id, and the method returns the editor's screen.
        /// </summary>
        private static string OpenBoard(Session session, int boardId)
        {
            Game.Until(session, "LevelElement");
            Assert.Contains("clicked", session.Run("click " + boardId));
            return Game.Until(session, "EditorPanel");
        }

        // The game's settings, as the server stand-in reads them at its start.
        private static JObject Settings()
        {
            // The same settings file the server reads at its start.
            return JObject.Parse(File.ReadAllText(Path.Combine(GameFolders.Find(null, null).ContentPath, "settings", "settings_en_-1.json")));
        }

        private static JObject GetBoard(Session session, int id)
        {
            using (var client = new HttpClient())
            {
                // GetStringAsync fails on a non-success status, so a board missing from the store
                // fails the test here. Result blocks because the tests run synchronously.
                return JObject.Parse(client.GetStringAsync(session.Server.Url + "rest/boards/" + id).Result);
            }
        }
    }
}
