/*
 * Exposes the current and downloaded A/B test ids, checks on them, and calls to draw, store or
 * assign a test.
 */
namespace Welnevan.Controller.Services.AbTestService
{
	public interface IAbTestService
	{
		int TestId { get; }
		int DownloadedTestId { get; }

		bool IsAssignedToTest ();
		bool HasTestChanged ();
		void UpdateTestId (int value);
		void OnSettingsReplaced ();
		bool DoesTestExists (int value);
		int DrawRandomTest ();
		void TryAssign ();
	}
}
