/*
 * Declares an Updatable fuel contract with fuel and refill checks, using fuel, adding fuel without
 * limit, and a refill manager typed from LifeService.
 */
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.FuelService
{
    public interface IFuelService : Updatable
    {
        LifeService.IRefillManager Refiller { get; }
        bool HasFuel();
        bool IsFull();
        void UseFuel();
        bool CanRefill();
        void AddFuelWithoutLimit(int count);
        void Refill();
    }
}
