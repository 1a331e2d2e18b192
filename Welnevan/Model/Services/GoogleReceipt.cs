/*
 * Holds a receipt's store, transaction id and payload strings.
 */
using UnityEngine;

namespace Welnevan.Model.Services
{
	public class GoogleReceipt
	{
		public string Store;

		public string TransactionID;

		public string Payload;
	}
}
