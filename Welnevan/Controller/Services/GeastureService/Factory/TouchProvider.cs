/*
 * Exposes Unity's current touch input through ITouchProvider, so detectors can be fed other touch
 * sources.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.GeastureService.Factory
{
	public class TouchProvider : ITouchProvider
	{
		public bool IsAnyTouch { get { return Input.touchCount > 0; } }
		public Touch[] Touches { get { return Input.touches; } }
	}
}
