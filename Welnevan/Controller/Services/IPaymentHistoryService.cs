/*
 * Adds payments to a history and removes older ones, exposing StoringDuration as a long.
 */
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services
{
	public interface IPaymentHistoryService
	{
		void AddPaymentToHistory(PaymentHistory payment);
		void CheckAndDeleteOlderPayments();
		long StoringDuration { get; }
	}
}
