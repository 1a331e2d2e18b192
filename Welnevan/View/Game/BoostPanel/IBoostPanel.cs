/*
 * Declares a destroyable panel whose boosts are addressed by type. It can mark a boost free,
 * highlight it, move it to another layer and report its position.
 */
using Welnevan.Controller.Services.LayerService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View.Game.BoostPanel
{
    public interface IBoostPanel : Destroyable
    {
        void Hide();
        void Disable();
        void Enable();
        void IndicateBoost(BoostType type);
        void SetFreeState(BoostType type, bool isFree);
        void ChangeLayer(BoostType boostType, LayerType layer);
        Vector2 GetPosition(BoostType boostType);
    }
}
