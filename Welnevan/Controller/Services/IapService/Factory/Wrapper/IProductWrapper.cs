/*
 * Read-only view of a Unity IAP Product: its ids, availability, localized price as text and as a
 * decimal, currency code, receipt, and Google payload and receipt objects.
 */
using Welnevan.Model.Services;
using UnityEngine.Purchasing;

namespace Welnevan.Controller.Services.IapService.Factory.Wrapper
{
    public interface IProductWrapper
    {
        Product Product { get; }
        
        string Id { get; }

        bool AvailableToPurchase { get; }

        string LocalizedPriceString { get; }

        decimal LocalizedPrice { get; }

        string StoreSpecificId { get; }

        string IsoCurrencyCode { get; }

        string Receipt { get; }

        GooglePayload GooglePayload { get; }

        GoogleReceipt GoogleReceipt { get; }
    }
}
