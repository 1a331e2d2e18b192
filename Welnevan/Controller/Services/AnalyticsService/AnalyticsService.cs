/*
 * Sends game analytics through a GameAnalytics wrapper and logs events through HAnalytics. The
 * constructor works out once whether GameAnalytics can be used, sets data consent from a stored
 * preference, and builds the helper that other code reaches through Helper. Every GameAnalytics
 * call (ids, design, progression, resource, business and error events) is dropped when Active is
 * false. Design events pass their hierarchy through ConvertParameters. That method joins the parts
 * with colons, caps their number and swaps Polish letters for plain ones before sending.
 * LogHBIEvent does not check Active.
 */
using GameAnalyticsSDK;
using Welnevan.Model;
using System;
using System.Linq;
using Welnevan.Controller.Services.PlayService;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using Welnevan.View;
using HUF.Analytics.API;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.AnalyticsService
{
    [LogAttributes("GameAnalytics")]
    public class AnalyticsService : IAnalyticsService
    {
        /// <summary>
        /// Largest number of parts a design event hierarchy may have; ConvertParameters throws when
        /// there are more.
        /// </summary>
        public const int HIERARCHY_LIMIT = 5;

        public IAnalyticsHelper Helper { get; private set; }

        readonly HttpService.Parameters Parameters;
        /// <summary>
        /// Fixed for the life of the object by IsAvailable in the constructor; false makes every
        /// GameAnalytics method below a no-op.
        /// </summary>
        private readonly bool Active;
        readonly IGameAnalyticsWrapper Wrapper;

        public AnalyticsService(ICarServices services, HttpService.Parameters parameters, IGameAnalyticsWrapper wrapper)
        {
            Parameters = parameters;
            Wrapper = wrapper;
            
            // Must run after Parameters is assigned, because IsAvailable reads the key, secret and
            // tamper flag from it.
            Active = IsAvailable();

            // Consent is only ever switched on here; when the "rodo_accepted" preference is false,
            // HAnalytics consent is left as it is.
            if (services.PlayerPrefsService.GetBool("rodo_accepted"))
            {
                HAnalytics.SetConsent(true);
            }

            // The helper gets this service, so calls made through Helper go through the same
            // Active checks.
            this.Helper = new AnalyticsHelper(services, this, new HBISender(services));
        }

        public void SetTestId(string testId)
        {
            if(Active)
            {
                // The first real test id (anything but "0", and only while the wrapper reports
                // none set) is set and followed by Init. A "0" id, or a later id, is only passed
                // to SetTestId without Init.
                if(testId != "0" && Wrapper.IsTestIdNotSet())
                {
                    Wrapper.SetTestId(testId);
                    Wrapper.Init(Parameters.gameAnalyticsKey, Parameters.gameAnalyticsSecret);
                }
                else
                {
                    Wrapper.SetTestId(testId);
                }
            }
        }

        public void SetCustomId(string customId)
        {
            if (Active)
            {
                // Init runs on every call, even when customId is null or empty and no custom id is
                // set.
                Wrapper.Init(Parameters.gameAnalyticsKey, Parameters.gameAnalyticsSecret);
                if (!string.IsNullOrEmpty(customId))
                {
                    Wrapper.SetCustomId(customId);
                }
            }
        }

        public void DesignEvent(params object[] hierarchy)
        {
            if (Active)
            {
                Wrapper.DesignEvent(ConvertParameters(hierarchy));
            }
        }

        public void DesignEvent(float value, params object[] hierarchy)
        {
            if (Active)
            {
                Wrapper.DesignEvent(ConvertParameters(hierarchy), value);
            }
        }

        public void ProgressionEvent(GAProgressionStatus progressionStatus, string progression, int score)
        {
            if (Active)
            {
                Wrapper.ProgressionEvent(progressionStatus, progression, score);
            }
        }

        public void ProgressionEvent(GAProgressionStatus progressionStatus, string progression)
        {
            if (Active)
            {
                Wrapper.ProgressionEvent(progressionStatus, progression);
            }
        }

        public void ResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            if (Active)
            {
                Wrapper.ResourceEvent(flowType, currency, amount, itemType, itemId);
            }
        }

        public void GoogleBusinessEvent(string currency, int amountInCents, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            if (Active)
            {
                Wrapper.GoogleBusinessEvent(currency, amountInCents, itemType, itemId, cartType, receipt, signature);
            }
        }

        public void ErrorEvent(GAErrorSeverity severity, string message)
        {
            if (Active)
            {
                Wrapper.ErrorEvent(severity, message);
            }
        }

        public void LogHBIEvent(AnalyticsEvent HBIService)
        {
            // Not guarded by Active, so HBI events are still sent when GameAnalytics is
            // unavailable, for example on WebGL.
            HAnalytics.LogEvent(HBIService);
        }

        private bool IsAvailable()
        {
            // WebGL never uses GameAnalytics, whatever the parameters hold.
            if (Platforms.WebGl)
                return false;

            return !string.IsNullOrEmpty(Parameters.gameAnalyticsKey) 
                && !string.IsNullOrEmpty(Parameters.gameAnalyticsSecret)
                && !Parameters.isTampered;
        }

        string ConvertParameters(params object[] parameters)
        {
            // Null parts become empty strings, so ("Shop", 3, null) gives "Shop", "3", "" and,
            // once joined, "Shop:3:". A null array, as from DesignEvent(null), throws in ToList.
            var values = parameters.ToList().ConvertAll<string>(p =>
           {
               return p == null ? String.Empty : p.ToString();
           }).ToArray();

            // Counted after conversion, so null and empty parts still count toward the limit of
            // five.
            if (values.Length > HIERARCHY_LIMIT)
            {
                throw new Exception("DesignEvent: za dużo parametrów!");
            }
            return ValidatePolishSigns(string.Join(":", values));
        }

        /// <summary>
        /// Replaces each Polish diacritic, lower and upper case, with its base Latin letter, so
        /// "Łódź" becomes "Lodz". Any other character passes through unchanged.
        /// </summary>
        string ValidatePolishSigns(string input)
        {
            input = input.Replace("ą", "a");
            input = input.Replace("ć", "c");
            input = input.Replace("ę", "e");
            input = input.Replace("ł", "l");
            input = input.Replace("ó", "o");
            input = input.Replace("ń", "n");
            input = input.Replace("ś", "s");
            input = input.Replace("ż", "z");
            input = input.Replace("ź", "z");
            input = input.Replace("Ą", "A");
            input = input.Replace("Ć", "C");
            input = input.Replace("Ę", "E");
            input = input.Replace("Ł", "L");
            input = input.Replace("Ń", "N");
            input = input.Replace("Ó", "O");
            input = input.Replace("Ś", "S");
            input = input.Replace("Ż", "Z");
            input = input.Replace("Ź", "Z");
            return input;
        }
    }
}
