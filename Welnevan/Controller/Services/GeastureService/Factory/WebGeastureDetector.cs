/*
 * Detector with no input handling: Reset and Update do nothing, and OnSwipe is never raised.
 */
using System;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.GeastureService.Factory
{
	public class WebGeastureDetector : IGeastureDetector
	{
		public event Action<SwipeType> OnSwipe;
		public void Reset() {}
		public void Update(float time) {}
	}
}
