/*
 * Play manager that is also told when one section of a multi-section game finishes.
 */
namespace Welnevan.Controller.Services.PlayService
{
	public interface IComplexPlayManager : IPlayManager
	{
		void OnSectionFinished();
	}
}
