/*
 * Turns raw touches into swipe events. Each Update polls the provider when any touch exists,
 * records where and when every finger went down, and measures elapsed time and distance when that
 * finger ends. A quick, long enough move is classified by its angle to the horizontal axis, then
 * the vertical one, and raised through OnSwipe. Per-finger state lives in one dictionary keyed by
 * fingerId, cleared by Reset, and an entry is dropped when its touch ends or is canceled.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Model.Services;

namespace Welnevan.Controller.Services.GeastureService.Factory
{
	public class MobileGeastureDetector : IGeastureDetector
	{
		public event Action<SwipeType> OnSwipe;

		/// <summary>
		/// Holds one entry per finger currently down; an end or cancel for an unknown finger is
		/// ignored.
		/// </summary>
		private readonly Dictionary<int, TouchData> FingerToTouchData = new Dictionary<int, TouchData>();
		private readonly ITouchProvider Provider;
		
		public MobileGeastureDetector(ITouchProvider provider)
		{
			Provider = provider;
		}
		
		/// <summary>
		/// Duration is in the units of the time passed to Update, distance is in touch position
		/// units, and the angle is in degrees from an axis.
		/// </summary>
		public const float maxSwipeDuration = 0.5f;
		public const float minSwipeDistance = 50;
		public const float angleRange = 30;
		
		public void Reset()
		{
			FingerToTouchData.Clear();
		}
		
		public void Update(float time)
		{
			if(Provider.IsAnyTouch)
			{
				UpdateTouches(time);
			}
		}
		
		private void UpdateTouches(float time)
		{
			foreach(Touch touch in Provider.Touches)
			{
				UpdateTouch(touch, time);
			}
		}
		
		private void UpdateTouch(Touch touch, float time)
		{ 
			// Moved and Stationary phases fall through and change nothing.
			if (touch.phase == TouchPhase.Began)
			{
				TouchStarted(touch, time);
				return;
			}
			if (touch.phase == TouchPhase.Canceled)
			{
				TouchCanceled(touch);
				return;
			}
			if (touch.phase == TouchPhase.Ended)
			{
				TouchEnded(touch, time);
			}
		}
		
		private void TouchStarted(Touch touch, float time)
		{
			TouchData touchData = new TouchData
			{
				startPosition = touch.position,
				startTime = time
			};
			FingerToTouchData.Add(touch.fingerId, touchData);
		}
		
		private void TouchCanceled(Touch touch)
		{
			FingerToTouchData.Remove(touch.fingerId);
		}
		
		private void TouchEnded(Touch touch, float time)
		{
			TouchData data;
			if (!FingerToTouchData.TryGetValue(touch.fingerId, out data))
			{
				return;
			}
			
			var duration = time - data.startTime;
			var distance = (touch.position - data.startPosition).magnitude;
			// Example: 0.3 time units and 80 units of travel qualifies, while 0.6 or 40 is dropped
			// silently, though the entry is still removed below.
			if (duration < maxSwipeDuration && distance > minSwipeDistance)
			{
				if (OnSwipe != null)
				{
					var swipeType = DetectSwipeType(touch, data);
					if (swipeType != SwipeType.NONE)
					{
						OnSwipe(swipeType);
					}
				}
			}
			FingerToTouchData.Remove(touch.fingerId);
		}
		
		private SwipeType DetectSwipeType(Touch touch, TouchData data)
		{
			Vector2 swipe = touch.position - data.startPosition;
			swipe.Normalize();
			// The dot product with a unit axis gives the cosine, and Acos turns it into degrees. A
			// swipe of (100, 20) is about 11° from right, so RIGHT; (60, 60) is 45° from both
			// axes, so NONE.
			var angle = Vector2.Dot(swipe, Vector2.right);
			angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
			
			if (angle < angleRange)
			{
				return SwipeType.RIGHT;
			}
			if (180 - angle < angleRange)
			{
				return SwipeType.LEFT;
			}
			
			angle = Vector2.Dot(swipe, Vector2.up);
			angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
			
			if (angle < angleRange)
			{
				return SwipeType.UP;
			}
			if (180 - angle < angleRange)
			{
				return SwipeType.DOWN;
			}
			
			return SwipeType.NONE;
		}
	}
}
