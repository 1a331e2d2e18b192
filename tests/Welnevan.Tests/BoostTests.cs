using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    public class BoostTests
    {
        [Fact]
        public void Scratch()
        {
            var data = "/tmp/j09/L6";
            if (!Directory.Exists(data))
            {
                PlayTests.WinLevelsBefore(data, 6);
            }
            var log = "";
            using (var session = Session.Start(dataPath: data))
            {
                log += session.Run("seconds 15");
                log += session.Run("screen");
                log += session.Run("seconds 5");
                log += session.Run("screen");
            }
            File.WriteAllText("/tmp/j09/out.txt", log);
        }
    }
}
