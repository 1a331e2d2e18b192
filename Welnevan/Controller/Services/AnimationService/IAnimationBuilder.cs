/*
 * Describes a chainable animation: the setters, Delay, Done, Build, Resume and Pause all return
 * the builder, so a caller can configure it in one expression. It extends Updatable and
 * IDisposable, so its holder can tick and dispose it. Finish, ChangeLayer and SetTrigger return
 * nothing and end a chain.
 */
using Welnevan.Controller.Services.Game.Controller;

using System;

using UnityEngine;
using UnityEngine.Events;

namespace Welnevan.Controller.Services.AnimationService
{
	public interface IAnimationBuilder : Updatable, IDisposable
	{
		bool IsDelayed { get; }

		IAnimationBuilder SetPosition (Vector3 postion);
		IAnimationBuilder SetScale (Vector2 scale);
		IAnimationBuilder SetRotation (float rotation);
		IAnimationBuilder SetGameObject (GameObject go, float fieldSize);
		IAnimationBuilder SetParent (Transform parent);
		IAnimationBuilder Delay (float time);
		IAnimationBuilder Done (Action onComplete);
		/// <summary>
		/// This Done overload passes a Vector2 to its callback instead of calling it with no
		/// arguments.
		/// </summary>
		IAnimationBuilder Done (Action<Vector2> onComplete);
		IAnimationBuilder Build ();
		IAnimationBuilder Resume ();
		IAnimationBuilder Pause ();
		void Finish ();
		void ChangeLayer (int layerId);
		void SetTrigger (int value);
	}
}
