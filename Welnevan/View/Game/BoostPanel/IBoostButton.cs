/*
 * Declares a boost button built with a padlock callback, which receives a boost type and an int,
 * and a boost callback, which receives a boost type. It then shows a count, free or normal state,
 * and enabled status.
 */
using UnityEngine;
using System;
using Welnevan.Model;

namespace Welnevan.View.Game.BoostPanel
{
    public interface IBoostButton
    {
        GameObject Go{get;}
        void Build(Action<BoostType, int> OnPadlockClicked, Action<BoostType> OnBoostClicked);
        void SetBoostCount(int value);
        void AmimateSugestion();
        void Destroy();
        void Disable();
        void Enable();
        void SetFreeState(bool isActive);
        void SetState(bool isActive);
    }
}
