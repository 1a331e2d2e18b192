/*
 * Dev-panel action that calls Share on the service exposed as BranchService and ignores any
 * result.
 */
namespace Welnevan.Controller.Services.DevService
{
    public class ShareButton : IDevButton
    {
        private readonly ICarServices Services;

        public ShareButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            Services.BranchService.Share();
        }

        public string Title()
        {
            return "Share";
        }
    }
}
