using System;
using System.IO;
using System.Linq;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Player;
using Xunit;
using Xunit.Abstractions;

namespace Welnevan.Tests
{
    public class MapTests
    {
        private readonly ITestOutputHelper output;

        public MapTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        private static ICarServices Services(Session session)
        {
            return ((CarController)session.StartComponent).Services;
        }

        [Fact]
        public void Explore()
        {
            var data = Path.Combine(Path.GetTempPath(), "welnevan-map-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "RodoScreen");
                    Services(session).LevelService.LevelWon(1, 1000, 1f);
                    Services(session).GameStateService.Save();
                    output.WriteLine(session.Run("click ButtonOk"));
                    output.WriteLine(session.Run("seconds 3"));
                    output.WriteLine(session.Run("screen"));
                }
                using (var session = Session.Start(dataPath: data))
                {
                    output.WriteLine(session.Run("seconds 6"));
                    output.WriteLine(session.Run("screen"));
                }
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }
    }
}
