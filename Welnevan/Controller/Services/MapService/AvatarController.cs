/*
 * Moves the player's map avatar between its previous and current spots. Calls that arrive before
 * an avatar is set subscribe a one-shot handler to OnAvatarSet, which SetPlayerAvatar raises, and
 * each handler unsubscribes itself when it runs. Destroy stores the current spot as
 * LastAvatarPosition, so the next avatar can first be placed there and then moved to its own
 * position.
 */
using UnityEngine;
using Welnevan.View;
using System;
using Welnevan.Controller.Services.TweenService;

namespace Welnevan.Controller.Services.MapService
{
	public class AvatarController : IAvatarController
	{
		public const float moveDuration = 0.5f;
		private event Action OnAvatarSet;

		public Vector3 LastAvatarPosition;
		public Vector3 Position;
		public IMapAvatar PlayerAvatar;
		/// <summary>
		/// Single callback slot: a new Animate call replaces any pending one, and the slot is
		/// cleared after it fires.
		/// </summary>
		private Action OnComplete;

		public void Destroy()
		{
			LastAvatarPosition = Position;
			PlayerAvatar = null;
		}
		
		public void SetPlayerAvatar(IMapAvatar avatar)
		{
			PlayerAvatar = avatar;
			Position = PlayerAvatar.Go.transform.position;

			OnAvatarSet?.Invoke();
		}
		
		public void AnimateFull(Action onComplete)
		{
			OnComplete = onComplete;
			if (PlayerAvatar != null)
			{
				MoveFull();
			}
			else
			{
				OnAvatarSet += MoveFull;
			}
		}

		public void AnimateHalfway(Action onComplete)
		{
			OnComplete = onComplete;
			if (PlayerAvatar != null)
			{
				MoveHalfway();
			}
			else
			{
				OnAvatarSet += MoveHalfway;
			}
		}

		/// <summary>
		/// Unlike the other two Animate calls, this one has no deferral and expects PlayerAvatar to
		/// be set already.
		/// </summary>
		public void AnimateFromHalfwayToEnd(Action onComplete)
		{
			OnComplete = onComplete;
			PlayerAvatar.MoveTo(Position, moveDuration, OnMoveComplete);
		}

		public void SetToLastPosition()
		{
			OnAvatarSet -= SetToLastPosition;
			if (PlayerAvatar != null)
			{
				PlayerAvatar.Go.transform.position = LastAvatarPosition;
			}
			else
			{
				OnAvatarSet += SetToLastPosition;
			}
		}
		
		private void MoveFull()
		{
			OnAvatarSet -= MoveFull;
			PlayerAvatar.MoveTo(Position, moveDuration, OnMoveComplete);
		}

		private void MoveHalfway()
		{
			OnAvatarSet -= MoveHalfway;
			// The midpoint is taken in x and y only: from (0,0) to (4,2) the target is (2,1),
			// keeping the last position's z.
			PlayerAvatar.MoveTo(LastAvatarPosition + new Vector3(Position.x - LastAvatarPosition.x, Position.y - LastAvatarPosition.y) / 2, moveDuration, OnMoveComplete);
		}

		private void OnMoveComplete()
		{
			OnComplete();
			OnComplete = null;
		}
	}
}
