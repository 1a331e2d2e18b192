using System;
using UnityEngine;

namespace Welnevan.Controller.Services.AppStateService
{
	/// <summary>
	/// The application's state as the services see it. CarController hands on Unity's
	/// OnApplicationPause (ApplicationPause) and the back key (BackPressed); the service tells its
	/// listeners when the application goes to the background, comes back, or the back key is pressed.
	/// OnMap is set by the map while it is shown.
	/// </summary>
	public class AppStateService : IAppStateService
	{
		public event Action OnApplicationResume;
		public event Action OnApplicationPause;
		public event Action OnBackPressed;

		public bool OnMap { get; set; }

		/// <summary>
		/// Starts false, so a first call with false tells nobody.
		/// </summary>
		public bool Paused { get; private set; }

		private readonly ICarServices Services;

		public AppStateService(ICarServices services)
		{
			Services = services;
		}

		/// <summary>Unity's OnApplicationPause(pauseStatus): only a change of state is told.</summary>
		public void ApplicationPause(bool paused)
		{
			// A repeated state is dropped, so listeners never get two pauses or two resumes in a
			// row.
			if (paused == Paused)
			{
				return;
			}
			Paused = paused;
			Action handler = paused ? OnApplicationPause : OnApplicationResume;
			if (handler != null)
			{
				handler();
			}
		}

		/// <summary>The back key (Escape) was pressed.</summary>
		public void BackPressed()
		{
			if (OnBackPressed != null)
			{
				OnBackPressed();
			}
		}

		/// <summary>Quits the application; the listeners of the pause save what they hold first.</summary>
		public void ForceQuit()
		{
			// The pause is sent before quitting. When the application is already paused, nothing
			// is sent.
			ApplicationPause(true);
			Application.Quit();
		}
	}
}
