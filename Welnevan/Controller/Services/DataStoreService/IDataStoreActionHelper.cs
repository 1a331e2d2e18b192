/*
 * Declares data store helpers for lives, windows, loading, requests and spins, several overloaded
 * with an event name. FacebookSource, declared alongside, lists where Facebook info is reported
 * from, and IDataStoreService.FacebookInfo takes it.
 */
namespace Welnevan.Controller.Services.DataStoreService
{
	public interface IDataStoreActionHelper
	{
		void Lives (string type);
		void Lives (string eventName, int value);
		void Lives (string eventName, string type);
		void Window (string type, string action);
		void Window (string eventName, string type, string action);
		void Loading (string type);
		void Requests (int value);
		void Spin (string type);
		void Spin (string type, string eventName);
	}
	public enum FacebookSource
	{
		StartSession,
		GiftInvite,
		StartLevel,
		WinLevel,
		AskLifes,
		NoLifes,
		MessageCenter,
		Settings,
		LoseLevel
	}

}
