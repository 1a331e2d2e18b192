/*
 * Builds analytics events from current game state. Send appends shared fields: session and game
 * counts, max level, lives, coins, three boost counts, the A/B test id, time zone and
 * temporary-event data. It adds the cognito id when one is known and logs the event through the
 * analytics service. SendWithFBParams first adds Facebook profile fields when the player is logged
 * in. GameAnalyticsWrapper configures and starts the GameAnalytics SDK once, labelling the build
 * with the build version and test id; its other methods forward straight to the SDK. SetTestId
 * must be called before Init for the id to reach the build label.
 */
using Welnevan.Controller.Services.DataStoreService;
using Welnevan.Model;
using BoostType = Welnevan.Model.BoostType;

namespace Welnevan.Controller.Services.AnalyticsService {
    /// <summary>
    /// Every value is read from the services at send time, so each event reflects the state at that
    /// moment.
    /// </summary>
    public class HBISender : IHBISender {
        private ICarServices Services;

        public HBISender(ICarServices services) {
            Services = services;
        }

        public void SendWithFBParams(HUF.Analytics.API.AnalyticsEvent HbiEvent) {
            // Facebook fields go on first, and Send then adds the shared fields to the same event.
            AddFbParameters(HbiEvent);
            Send(HbiEvent);
        }

        private void AddFbParameters(HUF.Analytics.API.AnalyticsEvent HBIEvent) {
            // When not logged in, the event is sent without any Facebook fields.
            if (Services.FacebookService.IsLoggedIn) {
                HBIEvent
                        .Parameter("fb_email", Services.PlayerService.Player.email)
                        .Parameter("fb_id", Services.FacebookService.PlayerId)
                        .Parameter("fb_firstLogin", Services.PlayerPrefsService.GetString("fb_connect_date"))
                        .Parameter("fb_friends", Services.FriendService.GameFriends.Count)
                        .Parameter("fb_gender", Services.PlayerService.Player.gender)
                        .Parameter("fb_locale", Services.PlayerService.Player.locale)
                        .Parameter("fb_source", FacebookSource.StartSession.ToString());
            }
        }

        public void Send(HUF.Analytics.API.AnalyticsEvent HBIEvent) {
            // "sku" is fixed to "puzzle", and "axgroup" carries the current A/B test id.
            var analyticsEvent = HBIEvent
                    .Parameter("sku", "puzzle")
                    .Parameter("sessions", Services.GameStateService.GameState.PlayerAnalytics.SessionCount)
                    .Parameter("games", Services.GameStateService.GameState.PlayerAnalytics.GamesCount)
                    .Parameter("max_level", Services.GameStateService.GameState.playerProgress.Level)
                    .Parameter("lives", Services.GameStateService.GameState.stats.lifes)
                    .Parameter("coins", Services.GameStateService.GameState.stats.coins)
                    .Parameter("boostrewind", Services.BoostService.GetCount(BoostType.REWIND))
                    .Parameter("boostclean", Services.BoostService.GetCount(BoostType.CLEAN))
                    .Parameter("boostpolice", Services.BoostService.GetCount(BoostType.POLICE))
                    .Parameter("axgroup", Services.AbTestService.TestId)
                    .Parameter("time_zone", System.TimeZoneInfo.Local.DisplayName)
                    .Parameter("temp_event_id", Services.HappeningService.Manager.ReturnContestIdIfExists())
                    .Parameter("temp_event_time_left", Services.HappeningService.Manager.ReturnTimeIfExists())
                    .Parameter("temp_event_gameplay", Services.HappeningService.OnMap);
            // cognito_id is added only once an identity id exists.
            if (Services.AwsService.IdentityId != null) {
                analyticsEvent.Parameter("cognito_id", Services.AwsService.IdentityId);
            }

            Services.AnalyticsService.LogHBIEvent(analyticsEvent);
        }
    }


    [LogAttributes("GameAnalyticsWrapper")]
    public class GameAnalyticsWrapper : IGameAnalyticsWrapper {
        private readonly string BuildVersion;

        /// <summary>
        /// A value of "0" counts as not set, the same as null.
        /// </summary>
        public string testId;
        private GameAnalyticsSDK.GameAnalytics component;

        public GameAnalyticsWrapper(string buildVersion) {
            BuildVersion = buildVersion;
        }

        public void SetTestId(string testId) {
            this.testId = testId;
        }

        public bool IsTestIdNotSet() {
            return testId == null || testId == "0";
        }

        public void Init(string gameAnalyticsKey, string gameAnalyticsSecret) {
            // Init runs once; later calls return while the component exists.
            if (component != null) {
                return;
            }

            // The platform list is cleared and only the running platform added, so it stays empty
            // on neither Android nor iOS.
            GameAnalyticsSDK.GameAnalytics.SettingsGA.Platforms.Clear();
            if (Controller.Utils.Platforms.Android) {
                GameAnalyticsSDK.GameAnalytics.SettingsGA.AddPlatform(UnityEngine.RuntimePlatform.Android);
            } else if (Controller.Utils.Platforms.IOS) {
                GameAnalyticsSDK.GameAnalytics.SettingsGA.AddPlatform(UnityEngine.RuntimePlatform.IPhonePlayer);
            }

            GameAnalyticsSDK.GameAnalytics.SettingsGA.SendExampleGameDataToMyGame = true;
            // The key and secret are written into slot 0 and also passed to SetKeys.
            GameAnalyticsSDK.GameAnalytics.SettingsGA.UpdateGameKey(0, gameAnalyticsKey);
            GameAnalyticsSDK.GameAnalytics.SettingsGA.UpdateSecretKey(0, gameAnalyticsSecret);
            GameAnalyticsSDK.GameAnalytics.SettingsGA.SetKeys(gameAnalyticsKey, gameAnalyticsSecret);
            // The build label is the build version, an underscore and the test id; a test id of 3
            // adds "_3", and a null id leaves a trailing underscore.
            GameAnalyticsSDK.GameAnalytics.SettingsGA.Build = new System.Collections.Generic.List<string> {BuildVersion + "_" + testId};

            // Init GameAnalytics
            component = new UnityEngine.GameObject("GameAnalytics").AddComponent<GameAnalyticsSDK.GameAnalytics>();
            // The new component's reference also marks initialization as done for the early
            // return.
            GameAnalyticsSDK.GameAnalytics.Initialize();
        }

        public void SetCustomId(string customId) {
            GameAnalyticsSDK.GameAnalytics.SetCustomId(customId);
        }

        public void DesignEvent(string name) {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(name);
        }

        public void DesignEvent(string name, float value) {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(name, value);
        }

        public void ProgressionEvent(GameAnalyticsSDK.GAProgressionStatus progressionStatus, string progression, int score) {
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(progressionStatus, progression, score);
        }

        public void ProgressionEvent(GameAnalyticsSDK.GAProgressionStatus progressionStatus, string progression) {
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(progressionStatus, progression);
        }

        public void ResourceEvent(GameAnalyticsSDK.GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) {
            GameAnalyticsSDK.GameAnalytics.NewResourceEvent(flowType, currency, amount, itemType, itemId);
        }

        /// <summary>
        /// The amount is in cents and is passed on unchanged with the Google Play receipt and
        /// signature.
        /// </summary>
        public void GoogleBusinessEvent(string currency, int amountInCents, string itemType, string itemId, string cartType, string receipt, string signature) {
            GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(currency, amountInCents, itemType, itemId, cartType, receipt, signature);
        }

        public void ErrorEvent(GameAnalyticsSDK.GAErrorSeverity severity, string message) {
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(severity, message);
        }
    }
}
