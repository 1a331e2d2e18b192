/*
 * Specialises the Facebook service for CarFbMe and CarFbFriend, adding callback-based login,
 * logout, and access to the Facebook and request updaters.
 */
using System;

using Welnevan.Controller.Services.FacebookService.Updater;

namespace Welnevan.Controller.Services.FacebookService
{
	public interface ICarFacebookService : IFacebookService<CarFbMe, CarFbFriend>
	{
		void Login (Action onSuccess, Action onError);
		void LogOut ();
		IFacebookUpdater Updater { get; }
		IRequestUpdater RequestUpdater { get; }
	}
}
