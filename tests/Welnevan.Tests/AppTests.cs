using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // The app around the levels: the back key and quitting, the map's settings popup, the rate-the-app prompt.
    public class AppTests
    {
        /// <summary>
        /// The rate prompt's yes has to open exactly this address.
        /// </summary>
        private const string StoreUrl = "market://details?id=com.example.racegame";

        [Fact]
        public void OnTheMapTheBackKeyAsksToQuitAgainClosesTheQuestionAndQuitEndsTheAppWithTheGameSaved()
        {
            // Both sessions use one data folder, so the second start finds what the first saved.
            // The finally removes it.
            var data = Game.NewFolder();
            try
            {
                // Level 1 is won beforehand, so level 2 is open on the map.
                PlayTests.WinLevelsBefore(data, 2);
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "MapView");
                    session.Run("seconds 2");

                    session.Run("key Escape");
                    var screen = Game.Until(session, "QuitApp", 5);
                    Assert.Equal("Leave the game?", PlayTests.TextOf(screen, "Level"));
                    // The back key on a popup closes it, as its close button does.
                    session.Run("key Escape");
                    // Shows looks only once, so two game seconds let the close finish first.
                    session.Run("seconds 2");
                    Assert.False(Shows(session, "QuitApp"));

                    session.Run("key Escape");
                    Game.Until(session, "QuitApp", 5);
                    session.Run("click ButtonPlay");
                    session.Run("seconds 2");
                    Assert.False(Shows(session, "QuitApp"));
                    Assert.True(Shows(session, "MapView"));
                    // ButtonPlay on the question stays in the game, so the session has not quit.
                    Assert.False(session.Quit);

                    session.Run("key Escape");
                    Game.Until(session, "QuitApp", 5);
                    // The two game seconds are logged with the click, as the quit's lines may come
                    // in the frames after it.
                    var log = session.Run("click ButtonQuit") + session.Run("seconds 2");
                    Assert.Contains("[Application.Quit]", log);
                    Assert.Contains("the application quit", log);
                    Assert.True(session.Quit);
                    // After the quit no object is active, so the screen dump holds only this line.
                    Assert.Equal("(no active object)", session.Run("screen").Trim());
                    // The game is saved on the way out (the app's pause before the quit).
                    Assert.Contains("GameState:Save", log);
                }
                using (var session = Session.Start(dataPath: data))
                {
                    // The next start shows the map again, with level 2 open.
                    var screen = Game.Until(session, "Level_2");
                    Assert.True(PlayTests.IsOpen(screen, "Level_2"));
                    Assert.False(session.Quit);
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        // In a level the back key asks to quit the level (not the app); on that question it closes it and the game goes on.
        [Fact]
        public void InALevelTheBackKeyAsksToQuitTheLevelAndOnTheQuestionItClosesIt()
        {
            using (var session = Session.Start())
            {
                var screen = PlayTests.StartLevelOne(session);
                session.Run("key Escape");
                screen = Game.Until(session, "QuitLevelPopup", 5);
                Assert.Equal("Quit level?", PlayTests.TextOf(screen, "Level"));
                // This checks that the level's question shows, not the app's.
                Assert.DoesNotContain("QuitApp (", screen);
                session.Run("key Escape");
                session.Run("seconds 2");
                Assert.False(Shows(session, "QuitLevelPopup"));

                // The level goes on: the tap wins it.
                PlayTests.Tap(session, PlayTests.Columns(screen).Last());
                Game.Until(session, "FinishLevelComplitedScreen");
                Assert.False(session.Quit);
            }
        }

        [Fact]
        public void TheMapsSettingsPopupSwitchesSoundAndMusicOpensTheHelpLinksInvitesAndLogsInAndOutOfFacebook()
        {
            var data = Game.NewFolder();
            try
            {
                // Level 1 is won beforehand, as in the quit test, so the start shows the map.
                PlayTests.WinLevelsBefore(data, 2);
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "MapView");
                    session.Run("seconds 2");
                    session.Run("click ButtonSettings");
                    var screen = Game.Until(session, "SettingsScreen", 5);
                    Assert.Contains("Text (0, 0) \"Support\"", screen);
                    // Not logged in: the connect button, no log-out button.
                    Assert.Contains("ButtonConnect (", screen);
                    Assert.DoesNotContain("ButtonLogOut (", screen);

                    var audio = PlayTests.Services(session).AudioService;
                    session.Run("click ButtonSound");
                    session.Run("click ButtonMusic");
                    Assert.False(audio.IsSoundOn);
                    Assert.False(audio.IsMusicOn);
                    // The default of 1 makes 0 mean an "off" value was stored, not that the key is
                    // missing.
                    Assert.Equal(0, PlayerPrefs.GetInt("fx_on", 1));
                    Assert.Equal(0, PlayerPrefs.GetInt("music_on", 1));
                    Assert.Equal("SOUND_OFF", IconOf("ButtonSound"));
                    Assert.Equal("MUSIC_OFF", IconOf("ButtonMusic"));
                    // Only sound goes back on and music stays off, so the two settings are checked
                    // apart.
                    session.Run("click ButtonSound");
                    Assert.True(audio.IsSoundOn);
                    Assert.Equal("SOUND_ON", IconOf("ButtonSound"));

                    // Support writes a mail to support with the player's version and device; the FAQ and the privacy policy open their pages.
                    var log = session.Run("click ButtonSupport");
                    Assert.Contains("[Application.OpenURL] mailto:support@studio.example?subject=Welnevan%20support", log);
                    // The mail is URL-encoded: %20 is a space and %3A a colon, so
                    // "Version%3A%201.0.0" reads "Version: 1.0.0".
                    Assert.Contains("Version%3A%201.0.0", log);
                    // The FAQ button is the ButtonBack under ButtonsFaqAnim, so it is clicked by
                    // that path. The settings' own back button is under ButtonsBackAnim.
                    Assert.Contains("[Application.OpenURL] https://support.example/", session.Run("click ButtonsFaqAnim/ButtonBack"));
                    Assert.Contains("[Application.OpenURL] https://legal.example/privacy-policy", session.Run("click ButtonPrivacy"));
                    // Invite: the Branch share link with the invite's message.
                    Assert.Contains("[Branch stand-in] shareLink 1: Join me in Welnevan:", session.Run("click ButtonFacebook"));

                    // Connect: logged in as the stand-in's user, the log-out button shows in place of the connect button.
                    session.Run("click ButtonConnect");
                    // Two game seconds let the login complete before its state is read.
                    session.Run("seconds 2");
                    var facebook = PlayTests.Services(session).FacebookService;
                    Assert.True(facebook.IsLoggedIn);
                    screen = session.Run("screen");
                    Assert.Contains("ButtonLogOut (", screen);
                    Assert.Contains("Text (0, 0) \"Log out\"", screen);
                    Assert.DoesNotContain("ButtonConnect (", screen);
                    // The login stores the player's id under playerId.
                    Assert.Equal(facebook.PlayerId, PlayerPrefs.GetString("playerId", ""));

                    // Log out: the settings close, the question asks, yes logs out and the settings come back.
                    session.Run("click ButtonLogOut");
                    screen = Game.Until(session, "FacebookLogOutPopup", 5);
                    Assert.DoesNotContain("SettingsScreen (", screen);
                    Assert.Equal("Log out of Facebook?", PlayTests.TextOf(screen, "Level"));
                    // ButtonQuit is the yes of this question.
                    session.Run("click ButtonQuit");
                    screen = Game.Until(session, "SettingsScreen", 5);
                    Assert.False(facebook.IsLoggedIn);
                    Assert.Contains("ButtonConnect (", screen);
                    Assert.DoesNotContain("ButtonLogOut (", screen);
                    Assert.Equal("", PlayerPrefs.GetString("playerId", ""));

                    // Back closes the settings: the map again.
                    session.Run("click ButtonsBackAnim/ButtonBack");
                    session.Run("seconds 2");
                    Assert.False(Shows(session, "SettingsScreen"));
                    Assert.True(Shows(session, "MapView"));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        // The sprite on the settings popup's sound or music button.
        private static string IconOf(string button)
        {
            // For "ButtonSound" the path is
            // SettingsScreen/Background/Box/Box/ButtonsSoundAnim/ButtonSound/Icon.
            var icon = GameObject.Find("SettingsScreen/Background/Box/Box/Buttons" + button.Substring("Button".Length) + "Anim/" + button + "/Icon");
            Assert.NotNull(icon);
            var sprite = icon.GetComponent<UnityEngine.UI.Image>().sprite;
            // This gives null when the image has no sprite.
            return sprite == null ? null : sprite.name;
        }

        // The server's parameters name level 1 a review position: its win asks to rate the app; yes opens the store page.
        [Fact]
        public void WinningAReviewLevelAsksToRateTheAppAndYesOpensTheStorePageThenTheMap()
        {
            // Level 1 is the only review position.
            using (var content = ContentWithReviewPositions(1))
            using (var session = Session.Start(contentPath: content.Path))
            {
                var screen = PlayTests.StartLevelOne(session);
                PlayTests.Tap(session, PlayTests.Columns(screen).Last());
                Game.Until(session, "FinishLevelComplitedScreen");
                // The prompt opens once the win popup is closed, not with it.
                session.Run("click ButtonClose");
                screen = Game.Until(session, "ReviewsQuestionPopup", 5);
                Assert.Equal("Enjoying the game? Rate it in the store!", PlayTests.TextOf(screen, "Name"));
                Assert.DoesNotContain("MapView (", screen);
                // Showing the prompt counts it and stores this version. A rating time is stored
                // only with yes.
                Assert.Equal(1, PlayerPrefs.GetInt("review_times", 0));
                Assert.Equal(Application.version, PlayerPrefs.GetString("last_review_version", ""));
                Assert.Equal("", PlayerPrefs.GetString("last_review_time", ""));

                // The rating is kept with the game's clock.
                var clock = PlayTests.Services(session).TimeService;
                // The time is read just before yes, so the stored time must fall between it and
                // the clock after the click.
                var before = clock.Time;
                var log = session.Run("click ButtonYes");
                Assert.Contains("[Application.OpenURL] " + StoreUrl, log);
                var rated = long.Parse(PlayerPrefs.GetString("last_review_time", "0"));
                Assert.InRange(rated, before, clock.Time);

                screen = Game.Until(session, "MapView", 5);
                Assert.DoesNotContain("ReviewsQuestionPopup (", screen);
                Assert.True(PlayTests.IsOpen(screen, "Level_2"));
            }
        }

        // The policies: only at the server's review levels, once a version, and not within 30 days of a rating. No (and the
        // close button) stores no rating: the prompt comes back in the next version.
        [Fact]
        public void TheRatePromptComesOnlyAtReviewLevelsOnceAVersionAndNotWithinThirtyDaysOfARating()
        {
            using (var content = ContentWithReviewPositions(1))
            using (var session = Session.Start(contentPath: content.Path))
            {
                var screen = PlayTests.StartLevelOne(session);
                PlayTests.Tap(session, PlayTests.Columns(screen).Last());
                Game.Until(session, "FinishLevelComplitedScreen");
                var review = PlayTests.Services(session).ReviewService;
                var now = PlayTests.Services(session).TimeService.Time;
                // The clock counts milliseconds here: a day is 86,400,000, so 29 days back is now
                // - 2,505,600,000.
                var day = (long)TimeSpan.FromDays(1).TotalMilliseconds;

                Assert.True(review.ShouldShowReview());
                // The player was already asked in this version, so the answer is no.
                PlayerPrefs.SetString("last_review_version", Application.version);
                Assert.False(review.ShouldShowReview());
                // With another version, a rating 29 days back is still too recent. At 31 days it
                // passes.
                PlayerPrefs.SetString("last_review_version", "0.9.0");
                PlayerPrefs.SetString("last_review_time", (now - 29 * day).ToString());
                Assert.False(review.ShouldShowReview());
                PlayerPrefs.SetString("last_review_time", (now - 31 * day).ToString());
                Assert.True(review.ShouldShowReview());
                // The key is removed so the prompt about to show starts with no rating kept. The
                // stored version stays 0.9.0.
                PlayerPrefs.DeleteKey("last_review_time");

                // No: the map, no store page, no rating kept; asked once in this version.
                session.Run("click ButtonClose");
                Game.Until(session, "ReviewsQuestionPopup", 5);
                var log = session.Run("click ButtonNo");
                Game.Until(session, "MapView", 5);
                Assert.DoesNotContain("OpenURL", log);
                Assert.Equal("", PlayerPrefs.GetString("last_review_time", ""));
                // Showing the prompt stored this version again, hence no. An older version brings
                // it back.
                Assert.False(review.ShouldShowReview());
                PlayerPrefs.SetString("last_review_version", "0.9.0");
                Assert.True(review.ShouldShowReview());

                // Level 2 is no review level: its win goes straight to the map.
                session.Run("seconds 2");
                PlayTests.Tap(session, PlayTests.Positions(session.Run("screen"), "Level_2")[0]);
                Game.Until(session, "LevelStart", 5);
                session.Run("click ButtonPlay");
                screen = Game.Until(session, "arrow/Arrow.prefab");
                session.Run("seconds 5");
                PlayTests.CloseTutorialPopup(session);
                var arrows = PlayTests.Columns(screen);
                // These taps win level 2, given by arrow column, each with three game seconds to
                // play out.
                foreach (var column in new[] { 2, 2, 2, 1, 3 })
                {
                    PlayTests.Tap(session, arrows[column]);
                    session.Run("seconds 3");
                }
                Game.Until(session, "FinishLevelComplitedScreen");
                // The stored version is 0.9.0 and no rating is kept, so only the level is against
                // the prompt.
                Assert.False(review.ShouldShowReview());
                session.Run("click ButtonClose");
                screen = Game.Until(session, "MapView", 5);
                session.Run("seconds 2");
                Assert.False(Shows(session, "ReviewsQuestionPopup"));
                // Still 1, because the prompt showed just once, after level 1.
                Assert.Equal(1, PlayerPrefs.GetInt("review_times", 0));
            }
        }

        // A copy of the static host's content whose settings name these levels the review positions.
        private static Folder ContentWithReviewPositions(params int[] levels)
        {
            var content = new Folder();
            Game.CopyFolder(GameFolders.Find().ContentPath, content.Path);
            var settings = Path.Combine(content.Path, "settings", "settings_en_-1.json");
            var text = File.ReadAllText(settings);
            // The array holds only numbers, so [^\]]* reaches its closing bracket. For levels {1}
            // the text becomes "reviewPositions": [1].
            var changed = System.Text.RegularExpressions.Regex.Replace(text, "\"reviewPositions\"\\s*:\\s*\\[[^\\]]*\\]",
                "\"reviewPositions\": [" + string.Join(", ", levels) + "]");
            // This fails when the key is missing, and also when the array was already written
            // exactly this way.
            Assert.NotEqual(text, changed);
            File.WriteAllText(settings, changed);
            return content;
        }

        private static bool Shows(Session session, string name)
        {
            // The same rule as Until applies: the name followed by " (" at a line's start, so a
            // prefix of another name does not count.
            return session.Run("screen").Split('\n').Any(l => l.TrimStart().StartsWith(name + " (", StringComparison.Ordinal));
        }
    }
}
