/*
 * Turns game and client happenings into typed telemetry records and hands each one to the Firehose
 * sender, stamped with session, device and timing details. Init must run first, because it decides
 * whether sending is enabled, creates the session id, caches the source and sends the device
 * record. Every public sender checks that flag and does nothing when it is off. The one exception
 * is Session, which still reports the launch to analytics. Each record is built with the
 * environment string so that it selects its own stream, and game and action names are built by
 * joining context values with colons.
 */
using System;
using System.Text;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.PlayService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Services.TranslationServices;
using UnityEngine;

namespace Welnevan.Controller.Services.DataStoreService
{
    public class DataStoreService : IDataStoreService, Initializable
    {
        private readonly ICarServices Services;

        /// <summary>
        /// Captured once in the constructor and reused as the device id on the device, session,
        /// payment and crash records.
        /// </summary>
        private readonly string deviceUniqueIdentifier;
        private string Source;
        /// <summary>
        /// False until Init enables it; every Firehose send is gated on this flag.
        /// </summary>
        private bool active;
        /// <summary>
        /// Stays null when sending is disabled, because only an enabled Init assigns it.
        /// </summary>
        public string SessionId { get; private set; }
        public IDataStoreGameHelper GameHelper { get; private set; }
        public IDataStoreActionHelper ActionHelper { get; private set; }

        public DataStoreService(ICarServices services)
        {
            Services = services;
            deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

            // Both helpers are built with a reference back to this service.
            GameHelper = new DataStoreGameHelper(this);
            ActionHelper = new DataStoreActionHelper(this);
        }

        public void Init()
        {
            // Sending is on only when the Firehose environment is nonempty and the parameters are
            // not flagged as tampered.
            active = !string.IsNullOrEmpty(Services.Parameters.awsFirehoseEnv) &&
                     !Services.Parameters.isTampered;

            if (active)
            {
                SessionId = Guid.NewGuid().ToString();
            }

            Source = Services.Controller.GetSource();
            
            // Runs after the active flag is set, so the device record goes out on Init; if Device
            // is called before Init, it sends nothing.
            Device();
        }

        public void FacebookInfo(FacebookSource source)
        {
            if (active)
            {
                var info = new DataStoreFacebookInfo(Services.Parameters.awsFirehoseEnv);
                info.sessionId = SessionId;
                info.facebookId = Services.FacebookService.PlayerId;
                info.gender = Services.PlayerService.Player.gender;
                info.locale = Services.PlayerService.Player.locale;
                info.email = Services.PlayerService.Player.email;
                info.friends = Services.FriendService.GameFriends.Count;
                info.source = source.ToString();
                // The first Facebook connect date as stored in player prefs, passed through
                // unchanged as a string.
                info.firstLogin = Services.PlayerPrefsService.GetString("fb_connect_date");
                Services.AwsFirehoseService.Send(info);
            }
        }

        public void FacebookFriend(string friendId)
        {
            if (active)
            {
                var friend = new DataStoreFacebookFriend(Services.Parameters.awsFirehoseEnv);
                friend.userId = Services.FacebookService.PlayerId;
                friend.friendId = friendId;
                Services.AwsFirehoseService.Send(friend);
            }
        }

        public void Device()
        {
            if (active)
            {
                var device = new DataStoreDevice(Services.Parameters.awsFirehoseEnv);
                device.deviceId = deviceUniqueIdentifier;
                device.deviceModel = SystemInfo.deviceModel;
                device.osVersion = SystemInfo.operatingSystem;
                device.osFamily = SystemInfo.operatingSystemFamily.ToString();
                device.version = Application.version;
                device.language = Application.systemLanguage.ToString();
                device.installSource = Application.installMode.ToString();
                device.installDate = Services.PlayerPrefsService.GetString("install_date");

                Services.AwsFirehoseService.Send(device);
            }
        }

        public void Session()
        {
            // The analytics launch is reported whether or not Firehose sending is enabled.
            Services.AnalyticsService.Helper.Launch();

            if (active)
            {
                Services.AnalyticsService.Helper.GameStartInSession();

                var session = new DataStoreSession(Services.Parameters.awsFirehoseEnv);
                session.sessionId = SessionId;
                session.advertisingIdentifier = Services.PlayerPrefsService.GetString("ga_id");
                session.timestamp = Services.TimeService.Time;
                session.deviceId = deviceUniqueIdentifier;
                session.lifes = Services.GameStateService.GameState.stats.lifes;
                session.coins = Services.GameStateService.GameState.stats.coins;
                session.version = Application.version;
                // The UTC offset in milliseconds, as text; for example, UTC+2 gives 7200000.
                session.timezone = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.UtcNow).TotalMilliseconds.ToString();
                session.source = Source;
                session.boostPolice = Services.GameStateService.GameState.boosts.GetBoostCount(BoostType.POLICE);
                session.boostClean = Services.GameStateService.GameState.boosts.GetBoostCount(BoostType.CLEAN);
                session.boostRewind = Services.GameStateService.GameState.boosts.GetBoostCount(BoostType.REWIND);
                session.testId = Services.AbTestService.DownloadedTestId;
                Services.AwsFirehoseService.Send(session);
            }
        }

        public void Game(int value, params object[] context)
        {
            // Shorthand that sends zero as the second value.
            Game(value, 0, context);
        }

        public void Game(int value, int secondValue, params object[] context)
        {
            if (active)
            {
                var game = new DataStoreGame(Services.Parameters.awsFirehoseEnv);
                game.sessionId = SessionId;
                game.timestamp = Services.TimeService.Time;
                game.gameId = Services.GameService.GameId;
                game.name = CombineEventName(context);
                game.value = value;
                game.secondValue = secondValue;
                Services.AwsFirehoseService.Send(game);
            }
        }

        public void Action(int value, params object[] context)
        {
            if (active)
            {
                var action = new DataStoreAction(Services.Parameters.awsFirehoseEnv);
                action.sessionId = SessionId;
                action.timestamp = Services.TimeService.Time;
                action.name = CombineEventName(context);
                action.value = value;
                Services.AwsFirehoseService.Send(action);
            }
        }

        public void Payment(float value, string isoCurrencyCode, string transactionId)
        {
            if (active)
            {
                var payment = new DataStorePayment(Services.Parameters.awsFirehoseEnv);
                payment.deviceId = deviceUniqueIdentifier;
                payment.timestamp = Services.TimeService.Time;
                payment.value = value;
                payment.currency = isoCurrencyCode;
                payment.transactionId = transactionId;
                Services.AwsFirehoseService.Send(payment);
            }
        }

        public void PaymentInfo(string transactionId, string packName, GaPaymentSource source)
        {
            if (active)
            {
                string sourceInfo = GetPaymentInfoSource(source);
                var info = new DataStorePaymentInfo(Services.Parameters.awsFirehoseEnv);

                info.transactionId = transactionId;
                info.source = sourceInfo;
                info.name = packName;
                // The version is the client version and the downloaded test id joined by a colon.
                info.version = $"{Services.Controller.Config.clientVersion}:{Services.AbTestService.DownloadedTestId.ToString()}";
                info.iso = Languages.GetLanguageCode(Application.systemLanguage);
                info.installDate = Services.PlayerPrefsService.GetString("install_date");
                info.installedVersion = Services.PlayerPrefsService.GetString("install_version");
                info.level = Services.GameStateService.Level;

                Services.AwsFirehoseService.Send(info);
            }
        }

        public void Crash(string stackTrace, string name, string reason)
        {
            if (!active)
            {
                return;
            }

            var data = new DataStoreCrash(Services.Parameters.awsFirehoseEnv);
            data.deviceId = deviceUniqueIdentifier;
            data.name = name;
            data.reason = reason;
            data.stackTrace = stackTrace;
            data.version = Services.Controller.Config.clientVersion;
            data.testId = Services.AbTestService.DownloadedTestId.ToString();
            data.installedVersion = Services.PlayerPrefsService.GetString("install_version");
            data.deviceName = SystemInfo.deviceName;
            data.os = SystemInfo.operatingSystem;
            data.cognitoId = Services.AwsService.IdentityId;
            // Unlike the other records, the crash time comes from TimeUtils rather than from the
            // time service.
            data.timestamp = TimeUtils.Time;

            Services.AwsFirehoseService.Send(data);
        }

        /// <summary>
        /// Coin changes are logged as game events while a game model exists and as action events
        /// otherwise, both under the name coinschange.
        /// </summary>
        public void CoinsChange(int value)
        {
            if (Services.GameService.Model != null)
            {
                Game(value, 0, "coinschange");
            }
            else
            {
                Action(value, "coinschange");
            }
        }

        /// <summary>
        /// Joins the string form of each context value with colons, so ("boost", "buy", 3) gives
        /// boost:buy:3. If the conversion throws, for instance on a null array, a fixed error name
        /// is returned instead.
        /// </summary>
        private string CombineEventName(params object[] context)
        {
            try
            {
                return String.Join(":", Array.ConvertAll(context, Convert.ToString));
            }
            catch (Exception)
            {
                return "client:event:error";
            }
        }

        /// <summary>
        /// Builds the payment source text, which is the source name alone outside special game
        /// types. In a happening, buying lives appends :events, and any other source appends
        /// :name:board. The board comes from boards[level - 1] only when the contest has exactly
        /// five boards, so level is treated as 1-based. Mini episodes work the same way with nine
        /// boards. With no contest, both name and board read none. Example: a happening named h
        /// with five boards at level 2 yields the source name, then :h:, then the second board.
        /// </summary>
        private string GetPaymentInfoSource(GaPaymentSource source)
        {
            StringBuilder sourceInfo = new StringBuilder();
            sourceInfo.Append(source.ToString());

            if (Services.PlayService.GameType == GameType.Happening)
            {
                if (source == GaPaymentSource.BuyLives)
                {
                    sourceInfo.Append(":events");
                }
                else
                {
                    var level = Services.HappeningService.Level;

                    Happening happening = Services.HappeningService.Manager.Contest;
                    string board = happening != null && happening.boards.Count == 5 ? happening.boards[level - 1].ToString() : "none";
                    sourceInfo.Append(":").Append(happening == null ? "none" : happening.name).Append(":").Append(board);
                }
            }
            else if (Services.PlayService.GameType == GameType.MiniEpisode)
            {
                var level = Services.MiniEpisode.Level;

                MiniEpisode miniEpisode = Services.MiniEpisode.Manager.Contest;
                string board = miniEpisode != null && miniEpisode.boards.Count == 9 ? miniEpisode.boards[level - 1].ToString() : "none";
                sourceInfo.Append(":").Append(miniEpisode == null ? "none" : miniEpisode.name).Append(":").Append(board);
            }

            return sourceInfo.ToString();
        }
    }
}
