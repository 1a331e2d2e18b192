/*
 * Lists analytics item types; CoinsReward and LifeReward in IAnalyticsHelper take one of these as
 * their item type.
 */
namespace Welnevan.Controller.Services.AnalyticsService
{
	public enum GaItemType
	{
		Game,
		Play,
		Refill,
		Request,
		Purchase,
		ContinuesPack,
		Boost,
		Spin,
		DiscountPack,
		Event,
		Episode,
		StarRace,
		StarRaceQualify,
		Invite,
		MiniEpisode,
		FuelRefill
	}
}
