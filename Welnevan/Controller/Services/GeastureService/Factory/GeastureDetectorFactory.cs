/*
 * Picks the swipe detector for the running platform: Android and iPhone players get a touch-driven
 * MobileGeastureDetector, and every other platform gets WebGeastureDetector, which never raises
 * swipes.
 */
using UnityEngine;
using Welnevan.Model;

namespace Welnevan.Controller.Services.GeastureService.Factory
{
	public static class GeastureDetectorFactory
	{
		public static IGeastureDetector CreateGeastureDetector()
		{
			if (IsMobile())
			{
				return new MobileGeastureDetector(new TouchProvider());
			}
			else
			{
				return new WebGeastureDetector();
			}
		}
		
		private static bool IsMobile()
		{
			return (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer);
		}
	}
}
