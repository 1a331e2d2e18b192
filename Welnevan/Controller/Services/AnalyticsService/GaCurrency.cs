/*
 * Lists three in-game currencies for analytics: lives, coins and fuel.
 */
namespace Welnevan.Controller.Services.AnalyticsService
{
	public enum GaCurrency
	{
		Life,
		Coins,
		Fuel
	}
}
