/*
 * Gathers static data tables into one object, with one collection or list per entry type. The
 * tables cover parameters, cars, blockers, targets, scores, boosts, boards, tutorial popups,
 * product, boost and continue packs, rewards, lockits, maps, notifications, requests, gatekeepers,
 * pricelists, events, episodes, seed ratings and difficulty data.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Notifications;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Static;
using Welnevan.Model.Translations;
using Welnevan.Model.Tutorial;

namespace Welnevan.Model.Game
{
	public class Settings : CarStaticData
	{
		public Collection<Parameters>              Parameters;
		public Collection<Car>                     Car;
		public Collection<Blocker>                 Blocker;
		public List<Target>                   Targets;
		public Collection<Score>                   Points;
		public List<Boost>                    Boosts;
		public Collection<MultiplyHit>             MultiplyHit;
		public Collection<ComboText>               ComboText;
		/// <summary>
		/// Objects.Board is qualified because, inside Welnevan.Model.Game, the bare name Board
		/// resolves to the Welnevan.Model.Game.Board namespace.
		/// </summary>
		public Collection<Objects.Board>                   Boards;
		public Collection<TutorialPopupData>       TutorialPopup;
		public Collection<ExchangePack>            Product;
		public Collection<BoostPack>               BoostPack;
		public Collection<BoostPopup>              BoostPackWindow;
		public Collection<ContinuesPack>           ContinuesPack;
		public List<ExtendedContinuesPack>    ExtendedContinuesPack;
		public List<Reward>                   ContinuesPackRewards;
		public Collection<Lockit>                  Lockit;
		public Collection<BoardMap>                BoardMap;
		public Collection<Notification>            Notifications;
		public Collection<Request>                 requestTypes;
		/// <summary>
		/// Rewards holds SpinReward entries, while the reward lists for continues, events and
		/// contests hold Reward or NamedReward entries.
		/// </summary>
		public Collection<SpinReward>              Rewards;
		public Collection<Gatekeeper>              Gatekeeper;
		public Collection<PricelistProduct>        PricelistPack;
		/// <summary>
		/// Event holds Happening entries; StarRace, FreeBoost, Megaboost and MiniEpisode hold the
		/// other timed event kinds.
		/// </summary>
		public List<Happening>                     Event;
		public List<Episode>                       Episodes;
		public List<NamedReward>                   EventRewards;
		public List<SeedRating>                    SeedRatings;
		public List<BoardDifficulty>               BoardsDifficulty;
		public List<StarRace>                      StarRace;
		/// <summary>
		/// ContestRewards lists whole reward packs, while ContestReward next to it lists single
		/// named rewards.
		/// </summary>
		public List<ContestRewards>                ContestRewards;
		public List<NamedReward>                   ContestReward;
		public List<FreeBoost>                     FreeBoost;
		public List<Megaboost>                     Megaboost;
		public List<AdIneligible>                 AdsIneligible;
		public List<BranchObject>                 BranchObject;
		public List<MiniEpisode>                  MiniEpisode;
	}
}
