/*
 * Keeps animation builders that are added, removed or delayed, pauses, resumes or clears them as a
 * whole, and exposes a parent transform and camera.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.View;

using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
	public interface IAnimationService : Updatable
	{
		Transform Parent { get; }
		Camera Camera { get; }

		void Delay (IAnimationBuilder animation);

		void Add (IAnimationBuilder animation);

		void Remove (IAnimationBuilder animation);

		void Clear ();

		void Pause ();

		void Resume ();
	}
}
