/*
 * Forwards per-frame updates to a detector, passing Time.time, only while active. SetActive
 * switches activity and resets the detector every time, which discards touches begun earlier.
 */
using UnityEngine;
using Welnevan.Model;

namespace Welnevan.Controller.Services.GeastureService
{
	public class GeastureService : IGeastureService
	{
		public bool IsActive { get; private set; }
		
		public Factory.IGeastureDetector Detector { get; private set; }

		public GeastureService(Factory.IGeastureDetector detector)
		{
			Detector = detector;
		}

		public void SetActive(bool isActive)
		{
			IsActive = isActive;
			Detector.Reset();
		}
		
		public void Update()
		{
			if (IsActive)
			{
				Detector.Update(Time.time);
			}
		}
	}
}
