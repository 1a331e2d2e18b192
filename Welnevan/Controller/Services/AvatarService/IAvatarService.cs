/*
 * Fetches an avatar sprite by url through a callback and can cache it on request.
 */
using System;

using UnityEngine;

namespace Welnevan.Controller.Services.AvatarService
{
	public interface IAvatarService
	{
		void Get (string url, Action<Sprite> onLoaded, bool cache = false);
	}
}
