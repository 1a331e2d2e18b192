/*
 * Shows the mini episode's progress screen. Show subscribes to the manager's timer, disables the
 * buttons and runs the entrance animation. When the animation ends, the reward for the won level
 * is shown if there is one, then OnReady shows or hides play, enables the buttons and, when shown
 * with next, starts the next level once. Destroy drops the timer subscription only if Show ran.
 */
using System;
using System.Collections.Generic;

using Welnevan.Controller.Services;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.View
{
  /// <summary>
  /// The mini episode's screen: its nine levels with the avatar at the level the player stands on,
  /// the time left and the play button. Shown after a won level, the reward of that level (if it has
  /// one) is granted and shown; shown with next, the next level's start popup opens by itself.
  /// Play opens the level start popup (fuel is checked there); close and the back key go to the map.
  /// </summary>
  [ViewVisibleElements(new[] { "MiniEpisodeTopBar", "TopCoin", "SettingsButton" })]
  public class MiniEpisodeView : BaseGui, IMiniEpisodeView
  {
    public const string GUI = "MiniEpisodeView";
    // Play is offered only while the current level is below this count.
    public const int Levels = 9;

    private const string TitlePath = "Title";
    private const string DescriptionPath = "Description";
    private const string TimePath = "TimeImg/Time";
    private const string PlayButtonPath = "ButtonPlayAnim/ButtonPlay";
    private const string CloseButtonPath = "ButtonCloseAnim/ButtonClose";

    private readonly ICarServices Services;

    private List<NamedReward> rewards;
    private bool playNext;
    private bool shown;

    public MiniEpisodeView(ICarServices services) : base(services.AudioService)
    {
      Services = services;
      go = Services.PrefabFactoryService.Create(GUI);
      // Built under the view layer once, with buttons and texts wired at construction.
      go.transform.SetParent(Services.LayerService.GetView(), false);

      addOnClickEvent(PlayButtonPath, OnPlayClicked);
      addOnClickEvent(CloseButtonPath, OnCloseClicked);
      SetTexts();
    }

    public void Show()
    {
      Show(false);
    }

    public void Show(bool next)
    {
      if (shown)
      {
        return;
      }
      shown = true;
      playNext = next;

      var manager = Services.MiniEpisode.Manager;
      var progress = Services.GameStateService.GameState.miniEpisodeProgress;
      manager.OnTimeChanged += OnTimeChanged;
      // Paints the time at once instead of waiting for the first change.
      OnTimeChanged(manager.Time);

      // The buttons stay disabled until the animation and any reward popup are done.
      disableButtons();
      // A reward is looked up only after a won level, for the level the progress now stands at.
      rewards = progress.state == MiniEpisodeState.Won ? Services.MiniEpisode.Reward.Get(progress.id, progress.current) : null;
      IMiniEpisodeViewAnimation animation = new DefaultMiniEpisodeViewAnimation(OnAnimated, go, Services, progress.current);

      Services.MiniEpisode.Shown();
      go.SetActive(true);
      animation.Animate();
    }

    public CarViewType Back()
    {
      // The back key acts as the close button; returning None leaves the navigation to the close
      // handler.
      InvokeClick(CloseButtonPath);
      return CarViewType.None;
    }

    public override void Destroy()
    {
      if (shown)
      {
        shown = false;
        Services.MiniEpisode.Manager.OnTimeChanged -= OnTimeChanged;
      }
      base.Destroy();
    }

    private void SetTexts()
    {
      getTextField(TitlePath).text = Services.TranslationService.Translate("MiniEpisode_Title");
      getTextField(DescriptionPath).text = Services.TranslationService.Translate("MiniEpisode_Description");
      getTextField(PlayButtonPath + "/Text").text = Services.TranslationService.Translate("MiniEpisodeStart_ButtonPlay");
    }

    private void OnAnimated()
    {
      if (rewards != null && rewards.Count > 0)
      {
        Services.PopupService.ShowReward(rewards, OnReady);
        // Cleared so the reward is not shown a second time.
        rewards = null;
        return;
      }
      OnReady();
    }

    private void OnReady()
    {
      bool canPlay = CanPlay();
      getChild(PlayButtonPath).gameObject.SetActive(canPlay);
      enableButtons();

      // The automatic start happens at most once per Show and only when play is possible.
      if (playNext && canPlay)
      {
        playNext = false;
        Services.MiniEpisode.Play();
      }
    }

    private bool CanPlay()
    {
      var progress = Services.GameStateService.GameState.miniEpisodeProgress;
      // Current level 9 gives false: all nine levels are done.
      return Services.MiniEpisode.Manager.Contest != null && progress.state != MiniEpisodeState.Completed && progress.current < Levels;
    }

    private void OnPlayClicked()
    {
      Services.MiniEpisode.Play();
    }

    private void OnCloseClicked()
    {
      // Disabled first so a second tap cannot start another navigation.
      disableButtons();
      Services.ViewService.ShowMap().Show();
    }

    private void OnTimeChanged(long value)
    {
      // The manager gives the time left in milliseconds.
      getTextField(TimePath).text = TimeSpan.FromMilliseconds(value).HumanizeBig();
    }
  }
}
