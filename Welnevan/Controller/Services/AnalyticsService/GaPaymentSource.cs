/*
 * Lists purchase origins, passed to PurchaseSource in IAnalyticsHelper and to PaymentInfo in
 * IDataStoreService.
 */
namespace Welnevan.Controller.Services.AnalyticsService
{
	public enum GaPaymentSource
	{
		AddCoinButton,
		BuyBoost,
		BuyLives,
		BuyMoves,
		DailySpin,
		Promo,
		FreeBoostProlong,
		MegaboostProlong,
		NoFuel,
		LevelLoseOffer
	}
}
