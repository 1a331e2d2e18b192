/*
 * Gives an AnimationCurve and a float time for each AnimationReference animation type, plus a Load
 * call.
 */
using Welnevan.View;

using UnityEngine;

namespace Welnevan.Controller.Services.AnimationFactoryService
{
	public interface IAnimationFactoryService
	{
		AnimationCurve GetCurve (AnimationReference.AnimationType type);

		float GetTime (AnimationReference.AnimationType type);

        void Load();
	}
}
