/*
 * An Initializable data store that records sessions, devices, Facebook info, games, actions, coin
 * changes, payments and crashes. It exposes a session id and two helpers, one for game events and
 * one for action events. Game and Action take a value plus a params context array.
 */
using Welnevan.Controller.Services.AnalyticsService;

using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.DataStoreService
{
	public interface IDataStoreService : Initializable
	{
		string SessionId { get; }

		void FacebookInfo (FacebookSource source);
		void FacebookFriend (string friendId);
		void Device ();
		void Session ();
		void Game (int value, params object[] context);
		void Game (int value, int secondValue, params object[] context);
		void CoinsChange (int quantity);
		IDataStoreGameHelper GameHelper { get; }

		void Action (int value, params object[] context);
		/// <summary>
		/// Takes the amount with an ISO currency code and a transaction id; PaymentInfo takes the
		/// same transaction id and adds the pack name and source.
		/// </summary>
		void Payment (
			float value, 
			string isoCurrencyCode, 
			string transactionId);
		void PaymentInfo (
			string transactionId, 
			string packName, 
			GaPaymentSource source);
		void Crash (string stackTrace, string name, string reason);
		IDataStoreActionHelper ActionHelper { get; }
	}
}
