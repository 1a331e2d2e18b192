/*
 * Puts an invite-friends icon in the right icon container, with a badge showing the current credit
 * count. Show creates the prefab once, activates it, subscribes SetupIndicator to credit changes
 * and then sets the badge from the current credits. Hide deactivates the icon and unsubscribes. A
 * click records analytics events and opens the invite popup.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.View.Elements
{
    public class InviteIcon : BaseGui, ICarViewElement
    {
        private readonly ICarServices Services;

        public string Name
        {
            get { return "InviteIcon"; }
        }

        public InviteIcon(ICarServices services) : base(services.AudioService)
        {
            Services = services;
        }

        public void Show()
        {
            CreateIfEmpty();
            SetActive(true);
            Services.BranchService.OnCreditsChanged += SetupIndicator;
            // The badge is set straight away from the current value, because the subscription only
            // reacts to later changes.
            SetupIndicator(Services.BranchService.Credits);
        }

        public void Hide()
        {
            if(go != null)
            {
                SetActive(false);
            }
            Services.BranchService.OnCreditsChanged -= SetupIndicator;
        }

        private void CreateIfEmpty()
        {
            // This guard stops repeated Show calls from creating the prefab or registering the
            // click listener twice.
            if(go != null) return;
            go = Services.PrefabFactoryService.Create("IconFreeCoins");
            go.transform.SetParent(Services.CarView.RightIconContainer, false);
            addOnClickEvent("IconFreeCoins/Button", OnClicked);
            getTextField("IconFreeCoins/Button/DailySpin_Text").text = Services.TranslationService.Translate("InviteIcon_Title");
        }

        private void OnClicked()
        {
            Services.AnalyticsService.Helper.OpenInviteFriendsOnMap();
            Services.DataStoreService.Action(PPanalytics_event.Projection.Invite, "InviteWindowOpened", "Icon");
            Services.AnalyticsService.DesignEvent("InviteWindowOpened", "Icon");
            Services.PopupService.ShowInviteFriends();
            Services.AnalyticsService.Helper.OpenBranchIOWindow("hud");
        }

        private void SetActive(bool value)
        {
            go.SetActive(value);
            // The right container is rebuilt so neighbouring icons reflow when this one appears or
            // disappears.
            Services.CarView.RebuildRightContainerLayout();
        }

        private void SetupIndicator(int credits)
        {
            getTextField("Indicator/Counter").text = credits.ToString();
            // The badge is visible only for positive counts. Zero or a negative value hides it,
            // although the counter text is still written.
            getChild("Indicator").gameObject.SetActive(credits > 0);
        }
    }
}
