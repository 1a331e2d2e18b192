/*
 * Declares a single parameterless Assign call, the whole contract for A/B test assignment.
 */
namespace Welnevan.Controller.Services.AbTestService
{
	public interface IAbTestAssigner
	{
		void Assign();
	}
}
