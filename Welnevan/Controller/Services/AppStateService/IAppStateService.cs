/*
 * Raises events for application resume, pause and back press, offers ForceQuit, and holds a
 * settable OnMap flag.
 */
using System;

namespace Welnevan.Controller.Services.AppStateService
{
	public interface IAppStateService
	{
		event Action OnApplicationResume;
		event Action OnApplicationPause;

		event Action OnBackPressed;

		void ForceQuit ();

		bool OnMap { get; set; }
	}
}
