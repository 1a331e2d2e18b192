/*
 * Developer tools. Init builds the list of debug buttons and, if a GameObject tagged Logger
 * exists, turns on its dev button. It also makes that button and the console and fps buttons
 * draggable, and wires the dev button to show or hide the debug view. The view is created from a
 * prefab on first show, filled with one UI button per debug button, and after that shown or hidden
 * by turning it on or off. Update lets keypad keys change Time.timeScale while they are held.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Welnevan.Controller.Services.DevService {
  public class DevService {

    /// <summary>
    /// Built in Init and read by CreateView, so Init must run before the view is first shown.
    /// </summary>
    private List<IDevButton> Buttons;

    private bool IsDebugViewShown;

    private GameObject view;

    public void Init(ICarServices services) {
      Buttons = new List<IDevButton>{
        new ClearCacheButton(services),
        new IncreaseLevelProgressButton(services, 1),
        new IncreaseLevelProgressButton(services, 10),
        new IncreaseLevelProgressButton(services, 50),
        new UnlockAllLevelsButton(services),
        new IncreaseTargetFrameRateButton(services),
        new DecreaseTargetFrameRateButton(services),
        new CrashButton(services),
        new AnotherThreadCrashButton(services),
        new ThrowNotFatalButton(services),
        new RefillLifeButton(services),
        new DecreaseLifeButton(services),
        new DecreaseFuelButton(services),
        new IncreaseResolutionButton(services),
        new DecreaseResolutionButton(services),
        new LogPoolsButton(services),
        new CheckSeedsButton(services),
        new CompleteGameButton(services),
        new FailGameButton(services),
        new ChangeGameSpeedButton(services),
        new SpawnOneMinuteHappeningButton(services),
        new AddPlayersToGroupButton(services),
        new SpawnOneMinuteStarRaceButton(services),
        new AnimateStarsButton(services),
        new ShowAdsButton(services),
        new ShareButton(services),
        new AddFuelButton(services),
        new WinMiniEpisodeButton(services),
        new RemoveAllFuelsButton(services),
        new IncreaseMoneySpentButton(services),
        new ResetMoneySpendButton(services),
        new AddExpiredHeartAskButton(services),
        new AddExpiredHeartReplyButton(services),
        new BuyExchangePackButton(services),
        new ClearBundleButton(services),
        new CollectGarbageButton(services),
        new CrashlyticsCrashButton(services),
        new CrashlyticsThrowNotFatalButton(services),
        new CreateGameStateButton(services),
        new CreateShopSettingsButton(services),
        new FacebookLogoutButton(services),
        new LoadMapsButton(services),
        new MapScrollToNextButton(services),
        new RenderViewCreateAndDestroyButton(services),
        new ReplacePlayerAvatarButton(services),
        new RequesSendButton(services),
        new RequestDeleteButton(services),
        new ShowSystemClock(services),
        new UnloadMapsButton(services),
        new UnloadUnusedAssetsButton(services),
        new UnlockSynchronization(services)
      };
      // Needs Buttons to be filled first, since the dev button wired here leads to CreateView.
      ModifyLoggerToMatchCarRequirements();
    }

    /// <summary>
    /// Minus and plus act every frame while held and return early, so minus wins when both are
    /// held. Enter acts once per press and sets the speed back to normal.
    /// </summary>
    public void Update(float deltaTime) {
      if (Input.GetKey(KeyCode.KeypadMinus)) {
        SlowDown();
        return;
      }
      if (Input.GetKey(KeyCode.KeypadPlus)) {
        SpeedUp();
        return;
      }
      if (Input.GetKeyDown(KeyCode.KeypadEnter)) {
        Time.timeScale = 1;
      }
    }

    private void ShowOrHideDebugView() {
      if (IsDebugViewShown) {
        HideDebugView();
        return;
      }
      ShowDebugView();
    }

    private void HideDebugView() {
      view.SetActive(false);
      IsDebugViewShown = false;
    }

    private void ShowDebugView() {
      // Created once and reused; later shows only turn it back on.
      if (view == null) {
        CreateView();
      }
      view.SetActive(true);
      // Moves the view to the end of its parent's children so it is drawn above them.
      view.transform.SetAsLastSibling();
      IsDebugViewShown = true;
    }

    private void CreateView() {
      view = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Debug/View"));
      Transform content = view.transform.Find("Scroll View/Viewport/Content");
      for (int i = 0; i < Buttons.Count; i++) {
        AddButton(content, Buttons[i]);
      }
    }

    private void AddButton(Transform content, IDevButton devButton) {
      GameObject button = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Debug/Button"));
      button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(devButton.Action);
      // The title is read once here, so a title that changes later is not updated on the button.
      button.transform.Find("Text").GetComponent<Text>().text = devButton.Title();
      button.transform.SetParent(content, false);
    }

    private void SlowDown() {
      // Clamped at 0, which stops time; starting from 1, three held frames give about 0.7.
      Time.timeScale = Mathf.Max(0, Time.timeScale - 0.1f);
    }

    private void SpeedUp() {
      // Capped at 20 times normal speed.
      Time.timeScale = Mathf.Min(20, Time.timeScale + 0.1f);
    }

    private void ModifyLoggerToMatchCarRequirements() {
      GameObject logger = GameObject.FindGameObjectWithTag("Logger");
      // Without a Logger object nothing here is changed and the debug view is not wired.
      if (logger == null) { return; }
      logger.transform.Find("DevButton").gameObject.SetActive(true);
      logger.transform.Find("DevButton").gameObject.AddComponent<Draggable>();
      logger.transform.Find("DevButton").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ShowOrHideDebugView);

      logger.transform.Find("Console/LoggerButton").gameObject.AddComponent<Draggable>();
      logger.transform.Find("Fps/FpsButton").gameObject.AddComponent<Draggable>();
    }
  }
}
