using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.View
{
	/// <summary>
	/// The curves and times of the game's tweens, kept on the AnimationReference prefab so that
	/// designers tune them in the inspector. A move's animation depends on how many tiles the car
	/// crosses (its diff): one type per distance, for a plain move, a move out of the board and a
	/// police car's drive. A type the prefab holds no entry for takes its default from this class.
	/// </summary>
	public class AnimationReference : MonoBehaviour
	{
		/// <summary>
		/// Each of the three move groups in AnimationType has exactly MaxDiff members. Changing
		/// this number means changing the enum as well.
		/// </summary>
		public const int MaxDiff = 12;

		public enum AnimationType
		{
			Move1,
			Move2,
			Move3,
			Move4,
			Move5,
			Move6,
			Move7,
			Move8,
			Move9,
			Move10,
			Move11,
			Move12,
			OutOfBoundsMove1,
			OutOfBoundsMove2,
			OutOfBoundsMove3,
			OutOfBoundsMove4,
			OutOfBoundsMove5,
			OutOfBoundsMove6,
			OutOfBoundsMove7,
			OutOfBoundsMove8,
			OutOfBoundsMove9,
			OutOfBoundsMove10,
			OutOfBoundsMove11,
			OutOfBoundsMove12,
			PoliceMove1,
			PoliceMove2,
			PoliceMove3,
			PoliceMove4,
			PoliceMove5,
			PoliceMove6,
			PoliceMove7,
			PoliceMove8,
			PoliceMove9,
			PoliceMove10,
			PoliceMove11,
			PoliceMove12,
			RollerMove,
			BoardNext,
			TwoBoardsEntry,
			ThreeBoardsEntry,
			TargetFlyScale,
			TargetFlyX,
			TargetFlyY,
			CarFlyX,
			CarFlyY,
			SpinWheel,
			MapStarMoveX,
			MapStarMoveY
		}

		[Serializable]
		public class AnimationEntry
		{
			public AnimationType Type;
			public AnimationCurve Curve;
			public float Time;
		}

		public List<AnimationEntry> Animations = new List<AnimationEntry>();

		public static AnimationType GetAnimationTypeByDiff(int diff)
		{
			// The diff is clamped to 1..MaxDiff. For example, 0 or less gives Move1 and 15 gives
			// Move12.
			return AnimationType.Move1 + (ClampDiff(diff) - 1);
		}

		public static AnimationType GetOutOfBoundsAnimationTypeByDiff(int diff)
		{
			return AnimationType.OutOfBoundsMove1 + (ClampDiff(diff) - 1);
		}

		public static AnimationType GetPoliceAnimationTypeByDiff(int diff)
		{
			return AnimationType.PoliceMove1 + (ClampDiff(diff) - 1);
		}

		public AnimationCurve GetCurve(AnimationType type)
		{
			var entry = Find(type);
			if (entry != null && entry.Curve != null)
			{
				return entry.Curve;
			}

			return GetDefaultCurve(type);
		}

		public float GetTime(AnimationType type)
		{
			var entry = Find(type);
			// A time of 0 or less in an entry counts as unset and falls back to the default.
			if (entry != null && entry.Time > 0f)
			{
				return entry.Time;
			}

			return GetDefaultTime(type);
		}

		private AnimationEntry Find(AnimationType type)
		{
			// If several entries share a type, the first one wins.
			if (Animations == null)
			{
				return null;
			}

			for (int i = 0; i < Animations.Count; i++)
			{
				if (Animations[i] != null && Animations[i].Type == type)
				{
					return Animations[i];
				}
			}

			return null;
		}

		private static int ClampDiff(int diff)
		{
			return Mathf.Clamp(diff, 1, MaxDiff);
		}

		private static int DiffOf(AnimationType type, AnimationType first)
		{
			// This gives the 1-based distance within a group. For example, Move3 gives 3 and
			// PoliceMove1 gives 1.
			return (int)type - (int)first + 1;
		}

		private static bool IsIn(AnimationType type, AnimationType first)
		{
			// This relies on each group's members being consecutive in the enum.
			return type >= first && type < first + MaxDiff;
		}

		private static float GetDefaultTime(AnimationType type)
		{
			if (IsIn(type, AnimationType.Move1))
			{
				// For example, Move3 takes 0.15 + 0.06 × 3 = 0.33 s and Move12 takes 0.87 s.
				return 0.15f + 0.06f * DiffOf(type, AnimationType.Move1);
			}
			if (IsIn(type, AnimationType.OutOfBoundsMove1))
			{
				// For example, OutOfBoundsMove3 takes 0.2 + 0.06 × 3 = 0.38 s.
				return 0.2f + 0.06f * DiffOf(type, AnimationType.OutOfBoundsMove1);
			}
			if (IsIn(type, AnimationType.PoliceMove1))
			{
				// The police car waits for its siren (0.3 s) and brakes at the end (0.4 s).
				return 0.7f + 0.5f + 0.05f * DiffOf(type, AnimationType.PoliceMove1);
			}

			switch (type)
			{
				case AnimationType.RollerMove:
					return 0.3f;
				case AnimationType.BoardNext:
					return 0.8f;
				case AnimationType.TwoBoardsEntry:
					return 1.2f;
				case AnimationType.ThreeBoardsEntry:
					return 1.6f;
				case AnimationType.TargetFlyScale:
				case AnimationType.TargetFlyX:
				case AnimationType.TargetFlyY:
					return 0.8f;
				case AnimationType.CarFlyX:
				case AnimationType.CarFlyY:
					return 0.6f;
				case AnimationType.SpinWheel:
					return 4f;
				case AnimationType.MapStarMoveX:
				case AnimationType.MapStarMoveY:
					return 0.9f;
				default:
					return 0.5f;
			}
		}

		private static AnimationCurve GetDefaultCurve(AnimationType type)
		{
			switch (type)
			{
				case AnimationType.TargetFlyScale:
					// Grows on the way up and comes back to its own size where it lands.
					return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.4f, 0.25f), new Keyframe(1f, 0f));
				case AnimationType.TargetFlyY:
				case AnimationType.CarFlyY:
				case AnimationType.MapStarMoveY:
					// Rises slowly first, then falls to its target: with the straight X it draws an arc.
					return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.25f), new Keyframe(1f, 1f));
				case AnimationType.SpinWheel:
					// Fast at first, slowing down to a stop.
					return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 0.6f), new Keyframe(0.7f, 0.95f), new Keyframe(1f, 1f));
				case AnimationType.BoardNext:
				case AnimationType.TwoBoardsEntry:
				case AnimationType.ThreeBoardsEntry:
					// Slow at both ends and faster in the middle.
					return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 0.1f), new Keyframe(0.8f, 0.9f), new Keyframe(1f, 1f));
				default:
					return AnimationCurve.Linear(0f, 0f, 1f, 1f);
			}
		}
	}
}
