using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    public class ShopTests
    {
        [Fact]
        public void Explore()
        {
            var data = Path.Combine(Path.GetTempPath(), "welnevan-shop-" + Guid.NewGuid().ToString("N"));
            PlayTests.WinLevelsBefore(data, 14);
            using (var session = Session.Start(dataPath: data))
            {
                var log = session.StartOutput;
                for (int i = 0; i < 15; i++) log += session.Run("seconds 1");
                File.WriteAllText("/tmp/shop/log.txt", log);
                File.WriteAllText("/tmp/shop/screen.txt", session.Run("screen"));
            }
        }
    }
}
