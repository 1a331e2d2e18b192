/*
 * Handles lives. They can be checked, used, gained or added in bulk, and refilled through a
 * RefillManager, while IsFull and CanRefill report their state. It is also Updatable.
 */
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.LifeService
{
    public interface ILifeService : Updatable
    {
        #region PROPS

        IRefillManager RefillManager { get; }

        #endregion
        
        #region Life cycle

        void RefillLifes();
        
        bool CanRefill();
        
        void ShowLifes();

        bool HasLife();

        void UseLife();

        void GainLife();

        void AddLifesWithoutLimit(int count);

        void RefreshRefill();

        bool IsFull();
        #endregion
    }
}
