/*
 * Central popup entry point that is Initializable and exposes one ActivePopup. Each Show method
 * opens a specific popup and returns it as IBaseCarPopup, except ShowSplash, which returns
 * ILoaderPopup. Many Show methods take Action callbacks named onClose, onSuccess or onFail, and a
 * few of these default to null. A popup is closed either by passing the returned instance to Hide
 * or by naming its type in Hide<T>. PreInit is a separate setup call alongside the Initializable
 * contract.
 */
using Welnevan.View;
using Welnevan.Model.Tutorial;

using Welnevan.Controller.Services.Game.Controller;
using System;
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Objects;
using Welnevan.Controller.Utils;
using System.Collections.Generic;
using Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.Controller.Services.PopupService
{
	public interface ICarPopupService : Initializable
	{
		IBaseCarPopup ActivePopup { get; }

		IBaseCarPopup ShowLevelStart(Board board, LevelStartSource source);
		IBaseCarPopup ShowTutorial(TutorialPopupData data, Action onClosed);
		IBaseCarPopup ShowGameLoader();
		IBaseCarPopup ShowBuyContinuesPopup();
		/// <summary>
		/// The GaPaymentSource comes from the analytics namespace and travels with the success and
		/// fail callbacks.
		/// </summary>
		IBaseCarPopup ShowPayments(GaPaymentSource source, Action onSuccess, Action onFail);
		IBaseCarPopup ShowPaymentsConfirm(Action onClose);
		IBaseCarPopup ShowGarageTutorialPopup(Action onClose);
		IBaseCarPopup ShowBoostConfirm(BoostPack pack);
		IBaseCarPopup ShowBuyBoost(BoostType type);
		IBaseCarPopup ShowAskLifes();
		/// <summary>
		/// ShowNoLifes and ShowNoFuel each take a success-style callback and a fail callback,
		/// matching the pair in IResourceController.ShowNoResource.
		/// </summary>
		IBaseCarPopup ShowNoLifes(Action onSuccess, Action onFail);
		/// <summary>
		/// onClose defaults to null, so callers may omit it; ShowStarRaceRanking and
		/// ShowInviteFriends do the same.
		/// </summary>
		IBaseCarPopup ShowMegaboostBuy(Megaboost megaboost, Action onClose = null);
		IBaseCarPopup ShowLifesConfirm(Action onClose);
		IBaseCarPopup ShowFacebookFail(Action onClose);
		IBaseCarPopup ShowConnect(ConnectPopupState state, Action onClose);
		IBaseCarPopup ShowQuitLevel();
		IBaseCarPopup ShowLevelLose(GameResultType result);
		IBaseCarPopup ShowLevelWin();
		IBaseCarPopup ShowSettings();
		IBaseCarPopup ShowBoostTutorial(TutorialType type, Action onClose);
		IBaseCarPopup ShowMechanicTutorial(string lockit, Action onClose);
		IBaseCarPopup ShowBoostUnlock(BoostType type, Action onClose);
		IBaseCarPopup ShowMessageCenter();
		IBaseCarPopup ShowRequestAsk(Action onClose);
		IBaseCarPopup ShowFacebookInvite(InviteSource source);
		IBaseCarPopup ShowFacebookLogOut();
		IBaseCarPopup ShowQuitApp();
		IBaseCarPopup ShowResetLevel();
		/// <summary>
		/// Unlike ShowEmptyTutorial, which takes the same flip and Point offset arguments, this
		/// call has no close callback.
		/// </summary>
		IBaseCarPopup ShowNextCarTutorial(string lockit, bool shouldFlip, Point offset);
		IBaseCarPopup ShowEmptyTutorial(string lockitButton, string lockitDescription, bool shouldFlip, Point offset, Action onClose);
		IBaseCarPopup ShowMegaboostIntro(BoostType boostType);
		/// <summary>
		/// The only Show method that returns ILoaderPopup rather than IBaseCarPopup.
		/// </summary>
		ILoaderPopup ShowSplash();
		IBaseCarPopup ShowSpin(Action onClose);
		IBaseCarPopup ShowFreeSpin(Action onClose);
		IBaseCarPopup ShowSpinReward(SpinResult result, SpinReward reward, Action onClose);
		IBaseCarPopup ShowReview();
		IBaseCarPopup ShowSimpleTutorial(string lockitButton, string lockitDescription, Action onClose);
		IBaseCarPopup ShowPromotion(PromoProduct promoProduct);
		IBaseCarPopup ShowHappeningLevelLose(GameResultType resultType);
		IBaseCarPopup ShowHappeningLevelWin();
		IBaseCarPopup ShowReward(List<NamedReward> rewards, Action onClose);
		IBaseCarPopup ShowHappeningIntro();
		IBaseCarPopup ShowEpisodeReward(Episode episode, Action onClose);
		IBaseCarPopup ShowRodoPopup(Action onClose);
		IBaseCarPopup ShowFtueBottomModal(string description, Action onClose);
		IBaseCarPopup ShowFtueBottomUnmodal(string description, Action onClose);
		IBaseCarPopup ShowFtueCenterModal(Action onClose);
		IBaseCarPopup ShowFtueBottomUmodalSmall(string description, Action onClose);
		IBaseCarPopup ShowStarRaceIntro();
		IBaseCarPopup ShowSetName(Action onClose);
		IBaseCarPopup ShowStarRaceRanking(Action onClose = null);
		IBaseCarPopup ShowStarRaceResults(Action onClose);
		IBaseCarPopup ShowStarRaceUnlockPopup(Action onClose);
		IBaseCarPopup ShowFreeBoostIntro(BoostType boostType);
		/// <summary>
		/// The argument order differs from the other Show methods: onClose comes before the
		/// FreeBoost.
		/// </summary>
		IBaseCarPopup ShowFreeBoostBuy(Action onClose, FreeBoost freeBoost);
		IBaseCarPopup ShowInviteFriends(Action onClose = null);
		IBaseCarPopup ShowMiniEpisodeLevelStart(Board board);
		IBaseCarPopup ShowMiniEpisodeLevelWin();
		IBaseCarPopup ShowMiniEpisodeLevelLose(GameResultType result);
		IBaseCarPopup ShowNoFuel(Action run, Action onFail);
		IBaseCarPopup ShowFuelConfirm(Action onSuccess);
		IBaseCarPopup ShowForceUpdate();
		/// <summary>
		/// Hide takes a concrete popup instance; Hide&lt;T&gt; below takes only a type constrained
		/// to IBaseCarPopup.
		/// </summary>
		void Hide(IBaseCarPopup popup);
		void Hide<T>() where T : IBaseCarPopup;
		void PreInit();
	}
}
