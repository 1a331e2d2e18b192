/*
 * Keys both the step and the popup records in player prefs by the current play position, so each
 * position is tracked separately. A step is reported only when it goes past the highest one
 * stored, and a popup close only once per position.
 */
namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    /// <summary>Reports how far the player gets through the first-time tutorial, each step once.</summary>
    public class FtueFunnel : IFtueFunnel
    {
        private const string StepKey = "ftue_funnel_step";
        private const string PopupKey = "ftue_funnel_popup";

        private readonly ICarServices Services;

        public FtueFunnel(ICarServices services)
        {
            Services = services;
        }

        public void TutorialBehaviourStep(int stepCounter)
        {
            int position = Services.PlayService.Position;
            string key = StepKey + "_" + position;
            // Example: with 3 stored, step 2 or 3 is dropped, while step 5 is saved and reported;
            // skipping ahead reports only the step reached.
            if (Services.PlayerPrefsService.HasKey(key) && Services.PlayerPrefsService.GetInt(key) >= stepCounter)
            {
                return;
            }

            Services.PlayerPrefsService.SaveInt(key, stepCounter);
            Services.AnalyticsService.DesignEvent("FtueFunnel", "Step", position, stepCounter);
        }

        public void TutorialPopupClose()
        {
            int position = Services.PlayService.Position;
            string key = PopupKey + "_" + position;
            // A missing key reads as false here, so the first close is reported.
            if (Services.PlayerPrefsService.GetBool(key))
            {
                return;
            }

            Services.PlayerPrefsService.SaveBool(key, true);
            Services.AnalyticsService.DesignEvent("FtueFunnel", "PopupClose", position);
        }
    }
}
