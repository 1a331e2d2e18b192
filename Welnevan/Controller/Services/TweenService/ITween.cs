/*
 * A single disposable tween: Setup binds a target GameObject, an ITweenAccessor, an integer type
 * and a duration. From and To set one or two endpoint values, and Update advances it by a time
 * step until IsComplete. Each builder method returns an ITween, so calls can be chained. The
 * accessor reads values for a type into a float array and writes new ones back.
 */
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.TweenService
{
	public interface ITween : IDisposable
	{
		Action<ITween> OnComplete { get; set; }
		ITween Setup(GameObject target, ITweenAccessor accessor, int type, float duration);
		ITween From(float value);
		ITween From(float firstValue, float secondValue);
		ITween To(float value);
		ITween To(float firstValue, float secondValue);
		ITween Back();
		ITween SetOnComplete(Action<ITween> onComplete);
		ITween SetOnUpdate(Action<float> onUpdate);
		bool IsComplete();
		void Update(float deltaTime);
	}

	public interface ITweenAccessor
	{
		int GetValues(GameObject target, int type, float[] returnValues);
		void SetValues(GameObject target, int type, float[] newValues);
	}
}
