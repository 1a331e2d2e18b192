/*
 * Registers callbacks by clip name, either on completion or at a given percent value.
 */
using System;

using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
	public interface IFxComponent
	{
		void SetCompletedCallback (string clipName, Action<GameObject> onComplete);
		void SetCallback (string clipName, Action<GameObject> onComplete, float percent);
	}
}
