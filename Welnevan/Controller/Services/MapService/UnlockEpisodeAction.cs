/*
 * Runs the episode-completion sequence when a Conquer entrance starts a new episode. Prepare
 * builds the episode finish animation early and pauses it two frames later. Accept then animates
 * the key and shows the finished episode's reward popup. Closing the popup pays its coins, resumes
 * the paused animation and scrolls the camera toward the next episode while the avatar moves.
 * Completion comes from the finish animation's end, not from the avatar move. Prepare must have
 * run with the same state before Accept, because the popup close resumes that animation.
 */
using System;
using Welnevan.View;
using Welnevan.Model;
using Welnevan.Model.Game;

namespace Welnevan.Controller.Services.MapService
{
	public class UnlockEpisodeAction : IVisitable
	{
		public const float keyAnimationDelay = 0.1f;
		public const float scrollDelay = 0.6f;
		public const float scrollDuration = 0.5f;
		public const float episodeScrollDuration = 2f;
		public const float nextEpisodeOffset = -0.8f;
		public const float animationCompleteDelay = 0.5f;

		private readonly ICarServices Services;

		private AnimationService.IAnimationBuilder episodeFinishAnimation;
		private Action onComplete;
		private Episode previousEpisode;

		public UnlockEpisodeAction(ICarServices services)
		{
			Services = services;
		}

		public void Prepare(MapEntranceState state)
		{
			if (state.HasFlag(MapEntranceState.Conquer) && Services.MapService.EpisodesController.NewEpisode)
			{
				Services.CarView.KeyIcon.ForceShow();
				SpawnEpisodeFinishAnimation();
			}
		}
		
		public void Accept(ref MapEntranceState state, Action onComplete)
		{
			this.onComplete = onComplete;

			if (state.HasFlag(MapEntranceState.Conquer) && Services.MapService.EpisodesController.NewEpisode)
			{
				Services.AudioService.Play("chest_open");
				state &= ~MapEntranceState.Conquer;
				
				// PlayerEpisode - 1 is the episode whose key animation, reward popup and coins
				// follow.
				previousEpisode = Services.EpisodeService.GetEpisode(Services.EpisodeService.PlayerEpisode - 1);

				Services.TweenService.Delay(keyAnimationDelay, t => Services.MapService.EpisodesController.Key.Animate(previousEpisode.episode, OnKeyAnimationCompleted));
			}
			else
			{
				onComplete();
			}
		}

		private void SpawnEpisodeFinishAnimation()
		{
			var currentEpisode = Services.EpisodeService.GetEpisode(Services.EpisodeService.PlayerEpisode);
			var name = Services.TranslationService.Translate(currentEpisode.name);
			episodeFinishAnimation = Services.AnimationService.GetEpisodeFinishAmimation(MapPositionProvider.ToMapY(currentEpisode.yPos), name, OnEpisodeAnimationComplete);
			episodeFinishAnimation.Build();
			// Built now so it is ready, then paused on frame 2 until the reward popup closes.
			Services.TweenService.CallOnFrame(2, t => episodeFinishAnimation.Pause());
		}
		
		private void OnKeyAnimationCompleted()
		{
			Services.CarView.KeyIcon.Hide();
			Services.PopupService.ShowEpisodeReward(previousEpisode, OnPopupClose);
		}

		private void OnPopupClose()
		{
			Services.AudioService.Play("episode_unlock");
			Services.ViewService.CarView.ShowBlend(0f, 0f, 0f, 0f);
			Services.InputService.Deactivate();
			Services.RewardService.AddItem(RewardType.COIN, previousEpisode.coinReward, AnalyticsService.GaItemType.Episode, previousEpisode.name);

			episodeFinishAnimation.Resume();

			Services.TweenService.Delay(scrollDelay, t =>
			{
				// Empty callback: completion is left to OnEpisodeAnimationComplete.
				Services.MapService.AvatarController.AnimateFull(() => { });
				Services.TweenService.ScrollCamera(CameraUtils.main.gameObject, GetNextEpisodePosition(), episodeScrollDuration);
			});
		}

		private float GetNextEpisodePosition()
		{
			if (!Services.EpisodeService.NextEpisodeAvailable())
			{
				// With no next episode, the camera aims at float.MaxValue passed through
				// MinMaxPosition.
				return Services.MapService.MinMaxPosition(float.MaxValue);
			}

			var episode = Services.EpisodeService.GetEpisode(Services.EpisodeService.NextEpisode);
			// The offset is added before conversion: yPos 12 becomes ToMapY(11.2).
			return MapPositionProvider.ToMapY(episode.yPos + nextEpisodeOffset);
		}

		private void OnEpisodeAnimationComplete()
		{
			if (Services.EpisodeService.NextEpisodeAvailable())
			{
				Services.CarView.KeyIcon.Show();

				var key = Services.MapService.EpisodesController.Key;
				// The key is set up with NextEpisode - 1 and shown in, and completion waits half a
				// second after that.
				key.Setup(Services.EpisodeService.NextEpisode - 1);
				key.PlayShowIn();

				Services.TweenService.Delay(animationCompleteDelay, t => onComplete());
			}
			else
			{
				onComplete();
			}
		}
	}
}
