/*
 * Declares a single parameterless Invite operation for invite service implementations.
 */
using UnityEngine;
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.InviteService {
	public interface IInviteService {
		void Invite();
	}
}
