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
                var log = session.Run("frames 1");
                Assert.Contains("Txt_Loading", session.Run("screen"));
                log += session.Run("seconds 3");
                Assert.Contains("GetVersionsPromise done", log);
                Assert.Contains("DownloadSettingsPromise done", log);
                Game.Until(session, "RodoScreen");
                var requests = session.Server.Requests;
                Assert.Contains(requests, r => r.StartsWith("GET /static/versions.json 200"));
                Assert.Contains(requests, r => r.Contains("/static/settings/") && r.Contains(".bin 200"));
                Assert.Contains(requests, r => r.StartsWith("GET /static/discounts.json 200"));
            }
        }

        [Fact]
        public void WithoutTheServerTheConnectPopupRetriesUntilTheBootEnds()
        {
            using (var session = Session.Start())
            {
                session.Run("server off");
                Game.Until(session, "ConnectScreen");
                session.Run("server on");
                session.Run("click ButtonOk");
                Game.Until(session, "RodoScreen");
            }
        }
    }
}
