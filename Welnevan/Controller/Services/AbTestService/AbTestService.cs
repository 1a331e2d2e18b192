/*
 * Holds the player's A/B test id. It loads a bundled test list from the "Tests" resource and
 * restores the stored test and downloaded-test ids. TryAssign picks the active test list and runs
 * the assigner. DoesTestExists and DrawRandomTest read that list, so TryAssign must run before
 * they give real answers. OnSettingsReplaced records which test id the downloaded settings were
 * applied for.
 */
using System.Collections.Generic;
using Welnevan.Model.Player;
using UnityEngine;

namespace Welnevan.Controller.Services.AbTestService {
    [LogAttributes("AbTestService")]
    public class AbTestService : IAbTestService {
        /// <summary>
        /// A stored id equal to this counts as unassigned.
        /// </summary>
        public const int NoTestValue = 0;
        /// <summary>
        /// DoesTestExists accepts this id even when no listed test has it, so UpdateTestId can
        /// store it whatever the list holds.
        /// </summary>
        public const int DefaultTestValue = -1;

        private readonly ICarServices Services;
        public IAbTestAssigner Assinger;

        public List<AbTest> Tests { get; private set; }
        public int TestId { get; private set; }
        public int DownloadedTestId { get; private set; }

        public AbTestService(ICarServices services) {
            Services = services;
            Tests = JSON.Parse<List<AbTest>>(Resources.Load<TextAsset>("Tests").text);

            TestId = Services.PlayerPrefsService.GetInt("test_id");
            if (IsAssignedToTest()) {
                Services.AnalyticsService.SetTestId(TestId.ToString());
            }

            DownloadedTestId = Services.PlayerPrefsService.GetInt("downloaded_test_id");
            Assinger = new AbTestAssigner(this, Services.FunnelService.LoginFunnel.IsFirstLogin());
        }

        #region IAbTestService Implementation

        public void TryAssign() {
            // The server test list is used only when the client is compatible with the server;
            // otherwise the bundled list is used.
            Services.UpdateService.ClientVersions.tests = Services.UpdateService.IsClientCompatibleWithServer() ?
                    Services.UpdateService.ServerVersions.tests : Tests;
            Assinger.Assign();
        }

        public bool IsAssignedToTest() {
            return TestId != NoTestValue;
        }

        public bool HasTestChanged() {
            return TestId != DownloadedTestId;
        }


        public void UpdateTestId(int value) {
            // An unchanged or unlisted id is ignored, so nothing is saved and analytics is not
            // told.
            if (TestId != value && DoesTestExists(value)) {
                Services.PlayerPrefsService.SaveInt("test_id", value);
                TestId = value;

                Services.AnalyticsService.SetTestId(TestId.ToString());
            }
        }

        public void OnSettingsReplaced() {
            if (DownloadedTestId != TestId) {
                Services.PlayerPrefsService.SaveInt("downloaded_test_id", TestId);
                DownloadedTestId = TestId;

                // Written only once: client version and test id joined by a colon.
                if (!Services.PlayerPrefsService.HasKey("install_version")) {
                    Services.PlayerPrefsService.SaveString("install_version", Services.Controller.Config.clientVersion + ":" + DownloadedTestId);
                }
            }
        }

        public bool DoesTestExists(int value) {
            List<AbTest> tests = Services.UpdateService.ClientVersions.tests;
            for (int i = 0; tests != null && i < tests.Count; i++) {
                if (tests[i].Id == value) {
                    return true;
                }
            }

            return DefaultTestValue == value;
        }

        /// <summary>
        /// Each test wins when the time modulo (earlier percentages + its own + 1) exceeds the
        /// earlier sum, and later wins override earlier ones. Example: two tests at 50 with time
        /// 120 give 120 % 51 = 18 &gt; 0, so A is picked, then 120 % 101 = 19, which is not above
        /// 50, so A stays. The result is -1 if nothing wins or the list is empty.
        /// </summary>
        public int DrawRandomTest() {
            var tests = Services.UpdateService.ClientVersions.tests;
            var seed = 0;
            var pick = -1;
            for (int i = 0; tests != null && i < tests.Count; i++) {
                AbTest curr = tests[i];

                int rndResult = (int)(TimeUtils.Time % (seed + curr.percentage + 1));
                if (rndResult > seed) {
                    pick = curr.Id;
                }

                seed += curr.percentage;
            }

            return pick;
        }

        #endregion
    }
}
