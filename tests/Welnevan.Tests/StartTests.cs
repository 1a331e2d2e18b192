/*
 * Checks the game's boot through a scripted session. One test runs it with the server up and
 * checks the loading screen, the promise log lines and the static requests before the map's
 * RodoScreen. The other turns the server off after 0 to 5 frames and checks that the connect
 * popup's retry still lets the boot reach RodoScreen.
 */
using System.Linq;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootLoadsVersionsSettingsAndDiscountsAndEndsOnTheMap()
        {
            using (var session = Session.Start())
            {
                // The first frame's log is kept and added to, so the promise checks see the whole
                // boot.
                var log = session.Run("frames 1");
                Assert.Contains("Txt_Loading", session.Run("screen"));
                log += session.Run("seconds 3");
                Assert.Contains("GetVersionsPromise done", log);
                Assert.Contains("DownloadSettingsPromise done", log);
                Game.Until(session, "RodoScreen");
                var requests = session.Server.Requests;
                Assert.Contains(requests, r => r.StartsWith("GET /static/versions.json 200"));
                // The settings request is matched by folder and extension rather than by one full
                // path.
                Assert.Contains(requests, r => r.Contains("/static/settings/") && r.Contains(".bin 200"));
                Assert.Contains(requests, r => r.StartsWith("GET /static/discounts.json 200"));
            }
        }

        // Whichever frame the server goes off at, a request refused or cut is a network error: the connect popup
        // shows (by frame 3 the boot may have had all its answers and ends), and its retry ends the boot.
        [Fact]
        public void WithoutTheServerTheConnectPopupRetriesUntilTheBootEnds()
        {
            for (var frames = 0; frames <= 5; frames++)
            {
                using (var session = Session.Start())
                {
                    session.Run("frames " + frames);
                    session.Run("server off");
                    session.Run("seconds 10");
                    var screen = session.Run("screen");
                    // From frame 3 the boot may already have reached the map, so RodoScreen passes
                    // there; the frame count goes into the failure message.
                    Assert.True(screen.Contains("ConnectScreen (") || frames >= 3 && screen.Contains("RodoScreen ("), "frames " + frames + ":\n" + screen);
                    if (screen.Contains("ConnectScreen ("))
                    {
                        session.Run("server on");
                        session.Run("click ButtonOk");
                    }
                    Game.Until(session, "RodoScreen");
                }
            }
        }
    }
}
