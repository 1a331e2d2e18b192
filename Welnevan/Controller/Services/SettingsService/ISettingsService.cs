/*
 * Game configuration store. Content holds a Settings object, ContentSet reports whether it is
 * present, and OnSettingsSet notifies listeners. Load and Replace, which takes a string value, are
 * the population calls. The many getters return typed slices such as cars, lockits, boosts,
 * episodes and board difficulty, some as Collection and some as List. Get<T> takes an id and a
 * list of CarStaticData items; GetRewards<T> takes a list of int reward ids and a source list and
 * returns a List<T>. Several helpers turn happening, contest and continues packs into reward
 * lists.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Notifications;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Static;
using Welnevan.Model.Translations;
using Welnevan.Model.Tutorial;
using Welnevan.Controller.Services.SettingsService.Provider;

namespace Welnevan.Controller.Services.SettingsService
{
	public interface ISettingsService
	{
		event Action OnSettingsSet;
		/// <summary>
		/// Both getter and setter are public, so callers can change Content without going through
		/// Load or Replace.
		/// </summary>
		Settings Content { get; set; }
		bool ContentSet { get; }
		IBoardProvider BoardProvider { get; set; }

		Parameters GetParameters();
		BranchObject GetBranchObject();
		Collection<Car> GetCars();
		Collection<Score> GetScores();
		Collection<MultiplyHit> GetMultiplyHits();
		List<Target> GetTargets();
		Collection<Blocker> GetBlockers();
		Collection<ComboText> GetComboTexts();
		Collection<ContinuesPack> GetContinuesPacks();
		List<ExtendedContinuesPack> GetExtendedContinuesPacks();
		Collection<Lockit> GetLockits();
		Collection<Request> GetRequests();
		Collection<SpinReward> GetRewards();
		List<Boost> GetBoosts();
		List<Episode> GetEpisodes();
		Gatekeeper GetGatekeeper();
		List<PricelistProduct> GetPricelistProducts();
		T Get<T>(int id, IList<T> list) where T : CarStaticData;
		List<BoardDifficulty> GetBoardsDifficulty();
		Target FindTarget(int id);
		TutorialPopupData GetPopupTutorial(int boardId);
		BoostPack GetBoostPack(int boostPack);
		BoostPopup GetBoostPopup(BoostType boostType);
		Notification GetNotification(NotificationType notificationType);
		Request GetRequestByType(REQUEST_TYPE type);
		List<NamedReward> GetHappeningRewards(IRewardPack<NamedReward> pack);
		List<Reward> GetContinuesPackRewards(IRewardPack<Reward> pack);
		List<NamedReward> GetQualificationRewards(TimedContestEvent contest);
		List<ContestRewards> GetContestRewards(TimedContestEvent starRace);
		List<NamedReward> GetRewardsFromContest(ContestRewards reward);
		List<T> GetRewards<T>(List<int> packRewards, IList<T> list) where T : Reward;

		void Load();
		void Replace(string value);
	}
}
