/*
 * Editor version of the boost service. It treats every boost as unlimited and unlocked and sends
 * clicks straight to the event service. Buy, CanBuy, EnableSingleUse and GetBoostSound throw
 * NotSupportedException.
 */
using Welnevan.CarEditor.Services;
using Welnevan.Controller.Services.BoostService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using System;

namespace Welnevan.Controller.Services.BoostService
{
    public class EditorBoostService : IBoostService
    {
        private readonly IEditorServices Services;

        public EditorBoostService(IEditorServices services)
        {
            Services = services;
        }

        public void Buy(BoostPack pack)
        {
            throw new NotSupportedException();
        }

        public bool CanBuy(BoostPack pack)
        {
            throw new NotSupportedException();
        }

        public int GetCount(BoostType type)
        {
            // Int32.MaxValue makes any stock check pass.
            return Int32.MaxValue;
        }

        public bool IsLocked(BoostType type)
        {
            return false;
        }

        /// <summary>
        /// Does nothing, since IsLocked reports false for every type.
        /// </summary>
        public void Unlock(BoostType type)
        {
        }

        public void EnableSingleUse()
        {
            throw new NotSupportedException();
        }

        public void BoostClicked(BoostType type)
        {
            // There is no stock check, single-use flag or buy popup here, unlike BoostService.
            Services.EventService.BoostClicked(type);
        }

        public string GetBoostSound(BoostType type, bool cancelVersion)
        {
            throw new NotSupportedException();
        }
    }
}
