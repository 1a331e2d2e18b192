/*
 * Sets the player's A/B test id through the service. An unassigned player gets a random draw on a
 * first login and the default id otherwise. An assigned player whose test is no longer listed is
 * reset to the default.
 */
namespace Welnevan.Controller.Services.AbTestService {
    public class AbTestAssigner : IAbTestAssigner {
        private readonly IAbTestService Service;
        private readonly bool IsFirstLogin;

        public AbTestAssigner(IAbTestService service, bool isFirstLogin) {
            Service = service;
            IsFirstLogin = isFirstLogin;
        }


        public void Assign() {
            if (!Service.IsAssignedToTest()) {
                Service.UpdateTestId(GetTestId());
                return;
            }

            if (!Service.DoesTestExists(Service.TestId)) {
                Service.UpdateTestId(AbTestService.DefaultTestValue);
            }
        }

        /// <summary>
        /// Only a first login gets a real draw.
        /// </summary>
        private int GetTestId() {
            if (!IsFirstLogin) {
                return AbTestService.DefaultTestValue;
            }

            return Service.DrawRandomTest();
        }
    }
}
