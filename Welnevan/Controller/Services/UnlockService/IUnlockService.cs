/*
 * Holds the IUnlocker for Spin and for Garage, and gives the BoostType to unlock for a board
 * index.
 */
using Welnevan.Controller.Utils.Locker;
using Welnevan.Model;

namespace Welnevan.Controller.Services.UnlockService
{
	public interface IUnlockService
	{
		IUnlocker Spin { get; }
		IUnlocker Garage { get; }
		BoostType GetBoostToUnlock(int boardIndex);
	}
}
