/*
 * Chooses which promos are active and whether the global one may appear as a popup. Once both game
 * state and settings have arrived, it filters the discount service's promo products through the
 * activation policies and gives the first global and first level-lost match to two PromoManager
 * instances. Later refreshes follow level changes, money spending, app resume and expiry reported
 * by the managers. Showing adds a daily cap on top, and each showing is counted in a per-promo
 * model inside the game state.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.PromoService
{
    public class PromoService : IPromoService, Game.Controller.Updatable
    {
        private readonly ICarServices Services;
        /// <summary>
        /// Result of the last filtering pass; cleared and rebuilt by UpdateActivePromo before each
        /// selection.
        /// </summary>
        private readonly List<PromoProduct> ActivablePromos = new List<PromoProduct>();
        /// <summary>
        /// ShowPolicies copies this list, so it must be created first in the constructor.
        /// </summary>
        public readonly List<IPromoPolicy> ActivePolicies;
        public readonly List<IPromoPolicy> ShowPolicies;

        public IPromoManager GlobalPromoManager { get; set; }
        public IPromoManager LevelLostPromoManager { get; set; }

        /// <summary>
        /// Number of startup events, game state set and settings set, still outstanding; selection
        /// starts when it reaches zero.
        /// </summary>
        private int loadCount = 2;

        public PromoService(ICarServices services)
        {
            Services = services;
            ActivePolicies = CreateActivePolicies();
            ShowPolicies = CreateShowPolicies();

            Services.GameStateService.OnGameStateSet += OnGameStateSet;
            Services.SettingsService.OnSettingsSet += OnSettingsSet;
            GlobalPromoManager = new PromoManager(Services);
            LevelLostPromoManager = new PromoManager(Services);
            // The same check runs at startup and on map entrance; its bool result tells the
            // entrance service whether a popup was shown.
            Services.EntranceService.RegisterStartup(ShowPromoIfCan, EntranceService.EntranceOrder.PromoPopup);
            Services.EntranceService.RegisterMap(ShowPromoIfCan, EntranceService.EntranceOrder.PromoPopup);
        }

        public void Refresh()
        {
            // Reselects only when there is no global promo or the current one fails the activation
            // policies; while the global promo stays valid, the level-lost promo is left unchanged
            // as well.
            if (GlobalPromoManager.PromoProduct == null || !CanBeActivated(GlobalPromoManager.PromoProduct))
            {
                UpdateActivePromo();
                GlobalPromoManager.SetPromo(FindGlobalPromo());
                LevelLostPromoManager.SetPromo(FindLevelLostPromo());
            }
        }

        public void Update(float deltaTime)
        {
            GlobalPromoManager.Update(deltaTime);
            LevelLostPromoManager.Update(deltaTime);
        }

        /// <summary>
        /// Returns the stored model for the id, adding a new one to the game state list if none
        /// exists, so callers can write to it directly.
        /// </summary>
        public PromoModel GetOrCreatePromoModel(int id)
        {
            var models = Services.GameStateService.GameState.promos.values;
            var model = models.Find(value => value.id == id);
            if (model == null)
            {
                model = new PromoModel {id = id};
                models.Add(model);
            }
            return model;
        }

        
        private bool ShowPromoIfCan()
        {
            if (GlobalPromoManager.PromoProduct != null && CanBeShown(GlobalPromoManager.PromoProduct))
            {
                Services.PopupService.ShowPromotion(GlobalPromoManager.PromoProduct);
                // Counted only after the popup is actually shown, so the daily cap counts real
                // showings.
                RegisterPromoShown();
                return true;
            }
            return false;
        }

        private void OnGameStateSet()
        {
            // Each handler unsubscribes itself, so each event lowers loadCount only once.
            Services.GameStateService.OnGameStateSet -= OnGameStateSet;
            CheckPromotionsIfCan();
        }

        private void OnSettingsSet()
        {
            Services.SettingsService.OnSettingsSet -= OnSettingsSet;
            CheckPromotionsIfCan();
        }

        private void CheckPromotionsIfCan()
        {
            // Pre-decrement: the second of the two events takes the count from 1 to 0 and starts
            // selection.
            if (--loadCount == 0)
            {
                UpdateActivePromo();
                GlobalPromoManager.SetPromo(FindGlobalPromo());
                LevelLostPromoManager.SetPromo(FindLevelLostPromo());
                // These lambdas are never removed; they are attached once because the count
                // reaches zero only once.
                Services.GameStateService.OnLevelChanged += (val, source) => { Refresh(); };
                Services.GameStateService.OnMoneySpendChanged += val => { Refresh(); };
                Services.AppStateService.OnApplicationResume += Refresh;
            }
        }

        private List<IPromoPolicy> CreateActivePolicies()
        {
            var list = new List<IPromoPolicy>();
            list.Add(new PayerPromoPolicy(Services));
            list.Add(new LevelPromoPolicy(Services));
            list.Add(new TimePromoPolicy(Services));
            return list;
        }
        
        private List<IPromoPolicy> CreateShowPolicies()
        {
            var list = new List<IPromoPolicy>();
            // Show policies are the activation policies plus the daily cap, so a promo that can be
            // shown also passes every activation policy.
            list.AddRange(ActivePolicies);
            list.Add(new CappingDailyPromoPolicy(Services));
            return list;
        }

        private void UpdateActivePromo()
        {
            // Checking promos here can create and store promo models, because the time policy
            // stamps a start time on first check.
            ActivablePromos.Clear();
            var list = Services.DiscountsService.GetPromoProducts();
            for (var i = 0; i < list.Count; i++)
            {
                var promo = list[i];
                if (CanBeActivated(promo))
                    ActivablePromos.Add(promo);
            }
        }
        
        private PromoProduct FindGlobalPromo()
        {
            // Find returns the first match in the discount service's order, or null when none
            // matches.
            return ActivablePromos.Find(p => p.type == PromoType.Global);
        }

        private PromoProduct FindLevelLostPromo()
        {
            return ActivablePromos.Find(p => p.type == PromoType.LevelLost);
        }



        private bool CanBeActivated(PromoProduct promo)
        {
            // TrueForAll stops at the first failing policy, in the order payer, level, time, so
            // the time policy's start-time stamping only happens for promos that pass payer and
            // level.
            return ActivePolicies.TrueForAll(policy => policy.IsAllowed(promo));
        }
        
        private bool CanBeShown(PromoProduct promo)
        {
            return ShowPolicies.TrueForAll(policy => policy.IsAllowed(promo));
        }

        private void RegisterPromoShown()
        {
            var model = GetOrCreatePromoModel(GlobalPromoManager.PromoProduct.Id);
            // Same day index as CappingDailyPromoPolicy; a new day resets the count before the
            // increment, so the first showing of a day leaves lastDayCount at 1.
            var time = (long) System.TimeSpan.FromMilliseconds(Services.TimeService.Time).TotalDays;
            if (model.lastDayNumber != time)
            {
                model.lastDayNumber = time;
                model.lastDayCount = 0;
            }
            model.lastDayCount++;
        }
    }
}
