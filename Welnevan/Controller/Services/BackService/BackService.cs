/*
 * Sends every back press, from the app-state event or from Back, down one path. The press is
 * ignored while the throbber is active, in tutorial mode, or when the service is disabled.
 * Otherwise the active popup handles it, and the view service gets it only when no popup is open.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.BackService {
  public class BackService : IBackService {

    private readonly ICarServices Services;

    private bool isEnabled;

    public BackService(ICarServices services) {
      Services = services;
      isEnabled = true;
      Services.AppStateService.OnBackPressed += OnBackPressed;
    }

    public void SetEnabled(bool isEnabled) {
      this.isEnabled = isEnabled;
    }

    public void Back() {
      OnBackPressed();
    }

    private void OnBackPressed() {
      if (IsBackButtonBlocked()) { return; }
      IBaseCarPopup popup = Services.PopupService.ActivePopup;
      if (popup != null) {
        popup.Back();
        return;
      }
      Services.ViewService.OnBackClicked();
    }

    private bool IsBackButtonBlocked() {
      // Any one of these conditions blocks back.
      return Services.CarView.Throbber.IsActive ||
                Services.CarView.Mode == CarView.SettingsMode.TUTORIAL ||
                !isEnabled;
    }
  }
}
