using System;
using System.Collections.Generic;
using UnityEngine;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.EventService;
using Welnevan.Model;
using Welnevan.Model.Scores;

namespace Welnevan.View
{
    /// <summary>
    /// The friends list beside the level start, win and lose popups: the ranking of the level
    /// (the player, friends and made-up rivals, best score first) and, while the player is not
    /// connected, the button that connects him with Facebook. The list is one pooled object that
    /// Init puts into the popup and Destroy gives back; it refills when the friends' scores of its
    /// level arrive or the player connects.
    /// </summary>
    public class FacebookConnectorPanel : AbstractFacebookConnector, IFacebookRankConnector
    {
        public const string RanksContainer = "Ranks/Viewport/Content";

        private readonly GameObject Popup;
        private readonly List<IRankSlot> Slots = new List<IRankSlot>();

        private int position;

        /// <summary>
        /// The base gets no object: the list comes from the pool in Init.
        /// </summary>
        public FacebookConnectorPanel(ICarServices services, GameObject popup, Action onFail, Action onSuccess) : base(services, null, onFail, onSuccess)
        {
            Popup = popup;
        }

        protected override string ConnectButton
        {
            get { return "ButtonConnectAnim/ButtonConnect"; }
        }

        public void Init(int position)
        {
            this.position = position;
            if (go == null)
            {
                // Taken from the pool only on the first Init. A repeated Init keeps the same list
                // and only changes the level.
                go = Services.PoolService.GetObject(PrefabUtils.FRIENDS_LIST, true);
                go.transform.SetParent(Popup.transform, false);
            }

            // Removing before adding keeps a single listener however often Init runs.
            Services.EventService.RemoveListener<RankRefreshedEvent>(OnRankRefreshed);
            Services.EventService.AddListener<RankRefreshedEvent>(OnRankRefreshed);
            base.Init();
        }

        public override void Destroy()
        {
            Services.EventService.RemoveListener<RankRefreshedEvent>(OnRankRefreshed);
            base.Destroy();
            // Slots go back to the factory before the list returns to the pool.
            ClearRanks();

            if (go != null)
            {
                Services.PoolService.SetObject(go);
                go = null;
            }
        }

        protected override void Refresh(bool connected)
        {
            base.Refresh(connected);
            FillRanks();
        }

        /// <summary>
        /// Always clears first, so a refill never doubles the lines.
        /// </summary>
        private void FillRanks()
        {
            ClearRanks();

            List<GamerRank> ranks = Services.RankService.GetRanks(position);
            Transform container = getChild(RanksContainer);
            for (int i = 0; i < ranks.Count; i++)
            {
                // Ranks are numbered from 1; the total is passed to every slot.
                Slots.Add(Services.SlotFactory.Get(container, ranks[i], i + 1, ranks.Count));
            }
        }

        private void ClearRanks()
        {
            for (int i = 0; i < Slots.Count; i++)
            {
                Services.SlotFactory.Set(Slots[i]);
            }

            Slots.Clear();
        }

        private void OnRankRefreshed(RankRefreshedEvent e)
        {
            // Scores for other levels, and any that arrive after Destroy, are ignored.
            if (go != null && e.level == position)
            {
                FillRanks();
            }
        }
    }
}
