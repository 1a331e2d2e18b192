/*
 * Win popup for happening levels: it sets SHOW_IN_CENTER as the enable trigger, titles itself with
 * the happening level, and after hiding shows the happening view, or the failure popup for FbFail.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
    public class HappeningLevelWinPopup : AbstractLevelWinPopup
    {
        public const string GUI = "FinishLevelComplitedScreen";
        public HappeningLevelWinPopup(ICarServices services) : base(services, GUI)
        {
        }

        public override AbstractLevelWinPopup Build()
        {
            // The prefab must already have an FxComponent, since it is fetched here before the
            // base AddListeners could add one.
            go.GetComponent<FxComponent>().SetTriggerOnEnabled(AnimationHashes.SHOW_IN_CENTER);
            return base.Build();
        }
  
        protected override void ExecuteQuit(ClickAction state)
        {
            if (state == ClickAction.FbFail)
            {
                Services.PopupService.ShowFacebookFail(OnFbFailClose);
            }
            else
            {
                Services.ViewService.ShowHappening().Show();
            }
        }

        protected override string GetTitleText()
        {
            return Services.TranslationService.Translate("EventSuccess_Title", "eventLevel", Services.HappeningService.Level);
        }

        private void OnFbFailClose()
        {
            Services.PopupService.ShowHappeningLevelWin();
        }
    }
}
