/*
 * Win popup for mini-episode levels: it sets SHOW_IN_CENTER as the enable trigger and, after
 * hiding, shows the mini-episode view, passing true only for Next, or the failure popup for
 * FbFail.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
    public class MiniEpisodeLevelWinPopup : AbstractLevelWinPopup
    {
        public const string GUI = "FinishLevelComplitedScreen";
        public MiniEpisodeLevelWinPopup(ICarServices services) : base(services, GUI)
        {
        }

        public override AbstractLevelWinPopup Build()
        {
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
                Services.ViewService.ShowMiniEpisode().Show(state == ClickAction.Next);
            }
        }

        protected override string GetTitleText()
        {
            // Titles with the level before the current one: if MiniEpisode.Level is 4 here, the
            // title shows 3.
            return Services.TranslationService.Translate("MiniEpisodeSuccess_Title", "level", Services.MiniEpisode.Level - 1);
        }

        private void OnFbFailClose()
        {
            Services.PopupService.ShowMiniEpisodeLevelWin();
        }

    }
}
