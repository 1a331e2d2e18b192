/*
 * Plays the star-race star flight on map entry when the star-race service reports gained stars and
 * is active. One pooled star per gained star launches from the last played level's map spot toward
 * the star-race icon, staggered over time. Each arrival returns its star to the pool and ticks the
 * icon's count up. After the last arrival, a player who has just met the qualifier requirements
 * gets the qualification rewards, the unlock popup and a reward popup, then naming and ranking
 * popups before completion. Otherwise the chain's onComplete runs right after the last star lands.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using Welnevan.View;
using Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.Controller.Services.MapService
{
	public class AnimateStarsAction : IVisitable
	{
		public const float SpawnDelay = 0.2f;
		/// <summary>
		/// Stagger between star launches: star i starts at SpawnDelay + i * Delay, so three stars
		/// leave at 0.2, 0.35 and 0.5 seconds.
		/// </summary>
		public const float Delay = 0.15f;
		public const float RewardPopupDelay = 1f;

		private readonly ICarServices Services;

		private Action onComplete;
		/// <summary>
		/// Stars still in flight; it counts down to zero as each one lands and drives both the
		/// label and the end check.
		/// </summary>
		private int count;
		private int currentStarCount;
		private List<NamedReward> rewards;
		private KeyValuePair<int, int> mapToButton;
		private Vector2 startPosition;
		private IBaseCarPopup popup;

		public AnimateStarsAction(ICarServices services)
		{
			Services = services;
		}
		
		public void Prepare(MapEntranceState state) { }
		
		public void Accept(ref MapEntranceState state, Action onComplete)
		{
			this.onComplete = onComplete;
			count = Services.StarRaceService.GainedStars;
			
			if (count > 0 && Services.StarRaceService.IsActive)
			{
				Execute(count);
				return;
			}

			onComplete();
		}

		private void Execute(int starsToAnimate)
		{
			rewards = Services.SettingsService.GetQualificationRewards(Services.StarRaceService.Manager.Contest);

			// Position - 1 picks the level whose map spot the stars start from; the pair holds a
			// map index (Key) and a position index within that map (Value).
			mapToButton = Services.MapService.FindMapPositionIndices(Services.PlayService.Position - 1);
			startPosition = Services.MapService.MapManager.Maps[mapToButton.Key].Positions[mapToButton.Value];

			// Score read once here; each icon label is this score minus the stars still flying.
			currentStarCount = Services.GameStateService.GameState.starRaceProgress.score;

			for (int i = 0; i < starsToAnimate; i++)
			{
				Services.TweenService.Delay(SpawnDelay + i * Delay, SpawnStar);
			}
		}

		private void SpawnStar(TweenService.ITween tween)
		{
			var star = Services.PoolService.GetObject("Map_Star", true);
			star.transform.position = new Vector3(startPosition.x, startPosition.y, star.transform.position.z);

			Services.TweenService.MoveY(star, Services.CarView.StarRaceIcon.Position.y,
				AnimationReference.AnimationType.MapStarMoveY);

			Services.TweenService.MoveX(star, Services.CarView.StarRaceIcon.Position.x, AnimationReference.AnimationType.MapStarMoveX, t =>
			{
				Services.PoolService.SetObject(star);
				OnAnimationFinished();
				// count has already been decremented, so with a score of 10 and three stars the
				// labels read 8, 9 and 10, and the last arrival shows the full score.
				Services.CarView.StarRaceIcon.SetStarCount(Services.StarRaceService.FormatStars(currentStarCount - count));
			});
		}
		
		private void OnAnimationFinished()
		{
			count--;
			if (count == 0)
			{
				// Rewards and popups are given only to a player not yet qualified who now meets
				// the requirements; anyone else goes straight to completion.
				if (!Services.StarRaceService.Qualifier.IsQualified && Services.StarRaceService.Qualifier.HasMetRequirements())
				{
					for(int i = 0; i < rewards.Count; i++)
					{						
						Services.RewardService.AddItem(rewards[i].Type, rewards[i].quantity, GaItemType.StarRaceQualify, "");
					}

					popup = Services.PopupService.ShowStarRaceUnlockPopup(OnUnlockPopupClose);
					// The reward popup opens one second after the unlock popup, and Qualify is
					// called at that same moment.
					Services.TweenService.Delay(RewardPopupDelay, tween => {
						Services.PopupService.ShowReward(rewards, OnRewardClose);
						Services.StarRaceService.Qualifier.Qualify();
					});

					return;
				}
				
				OnComplete();
			}
		}

		/// <summary>
		/// Closing the reward popup deactivates input, dims the view and calls Back on the unlock
		/// popup kept from OnAnimationFinished.
		/// </summary>
		private void OnRewardClose()
		{
			Services.InputService.Deactivate();
			Services.ViewService.CarView.ShowBlend(0.8f, 0f, 0f, 0f);
			popup.Back();
		}

		private void OnUnlockPopupClose()
		{
			// A player without a name is asked for one first, and the ranking is considered only
			// after that.
			if (!Services.NameService.IsNameSet)
			{
				Services.PopupService.ShowSetName(OnNameChoosen);
				return;
			}

			ShowRankingIfCan();
		}
		
		private void OnNameChoosen()
		{
			// After naming, the score is sent and the player's rank refreshed before the ranking
			// check.
			Services.StarRaceService.Sender.SendIfCan();
			Services.StarRaceService.RankProvider.RefreshPlayerRank();

			ShowRankingIfCan();
		}

		private void ShowRankingIfCan()
		{
			// The ranking popup needs loaded ranks and an active race; otherwise the action
			// completes at once.
			if (Services.StarRaceService.RankProvider.Ranks != null && Services.StarRaceService.IsActive)
			{
				Services.PopupService.ShowStarRaceRanking(OnComplete);
			}
			else
			{
				OnComplete();
			}
		}

		private void OnComplete()
		{
			// GainedStars is reset so the same stars are not animated on the next map entry; this
			// is the single exit for both the short and the popup path.
			Services.StarRaceService.GainedStars = 0;
			Services.ViewService.CarView.ShowBlend(0f, 0f, 0f, 0f);
			Services.InputService.Deactivate();
			onComplete();
		}
	}
}
