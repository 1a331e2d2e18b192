using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // The player and the engine stand-in as a device behaves: the HUD's settings buttons show
    // where an inactive animator was told to hide them, the ribbon's next car shows on the screen.
    public class DeviceTests
    {
        // A new player's first map after level 1 has its settings button, and the settings popup opens.
        [Fact]
        public void ANewPlayersFirstMapAfterLevelOneOpensTheSettingsPopup()
        {
            using (var session = Session.Start())
            {
                var screen = PlayTests.StartLevelOne(session);
                // A single tap on the rightmost column is enough to win level one; the wait then
                // holds until the completed screen is up.
                PlayTests.Tap(session, PlayTests.Columns(screen).Last());
                Game.Until(session, "FinishLevelComplitedScreen");
                session.Run("click ButtonClose");
                Game.Until(session, "Level_2");
                session.Run("seconds 2");
                session.Run("click ButtonSettings");
                Game.Until(session, "SettingsScreen", 5);
            }
        }

        // A returning player's first level after a start: the settings ring opens, sound off is kept, exit asks,
        // then the map. The boost panel's buttons show the animator's states: a padlock only on the locked ones (the
        // clown and the joker at level 7), no "Free" where no booster is free.
        [Fact]
        public void AReturningPlayersFirstLevelHasTheSettingsRingWithSoundAndExit()
        {
            var data = Game.NewFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 7);
                using (var session = Session.Start(dataPath: data))
                {
                    var screen = PlayTests.OpenLevelFromMap(session, 7);
                    // The rest of the screen from the boost panel on. If a button name is missing,
                    // IndexOf gives -1 and the Substring calls throw before any assert runs.
                    var panel = screen.Substring(screen.IndexOf("BoostPanel (", StringComparison.Ordinal));
                    var b = panel.IndexOf("ButtonB (", StringComparison.Ordinal);
                    // Only ButtonA's part: unlocked, so no padlock.
                    Assert.DoesNotContain("Padlock (", panel.Substring(0, b));
                    // ButtonB's part, up to ButtonC: locked at level 7.
                    Assert.Contains("Padlock (", panel.Substring(b, panel.IndexOf("ButtonC (", StringComparison.Ordinal) - b));
                    Assert.DoesNotContain("\"Free\"", panel);

                    session.Run("click ButtonSettings");
                    Game.Until(session, "SettingsRing", 5);
                    session.Run("click ButtonSound");
                    Assert.False(PlayTests.Services(session).AudioService.IsSoundOn);
                    session.Run("click ButtonExit");
                    Game.Until(session, "QuitLevelPopup", 5);
                    session.Run("click ButtonQuit");
                    Game.Until(session, "FinishLevelFailedScreen");
                    session.Run("click ButtonClose");
                    Game.Until(session, "Level_7");
                    // Sound off has to outlive the quit and the return to the map. The pref is
                    // read with a default of 1, so a missing "fx_on" key fails the check.
                    Assert.False(PlayTests.Services(session).AudioService.IsSoundOn);
                    Assert.Equal(0, PlayerPrefs.GetInt("fx_on", 1));
                }
            }
            finally
            {
                // In finally, so the data folder goes even when an assert fails.
                Game.DeleteFolder(data);
            }
        }
    }
}
