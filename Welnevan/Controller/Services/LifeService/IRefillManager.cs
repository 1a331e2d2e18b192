/*
 * Updatable refill contract that reports time changes as longs and receives settings and
 * game-state notifications.
 */
using System;
using UnityEngine;
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.LifeService {
    public interface IRefillManager : Updatable {
        event Action<long> OnTimeChanged;

        void OnSettingsSet();

        void OnGameStateSet();
    }
}
