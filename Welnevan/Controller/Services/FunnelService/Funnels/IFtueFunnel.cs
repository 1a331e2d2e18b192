/*
 * Declares tutorial reporting by an int step counter and on popup close.
 */
namespace Welnevan.Controller.Services.FunnelService.Funnels
{
    public interface IFtueFunnel
    {
        void TutorialBehaviourStep(int stepCounter);
        void TutorialPopupClose();
    }
}
