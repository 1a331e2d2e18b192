/*
 * Plays the rush-hour banner animation, which ends through OnCompleted when its clip finishes.
 */
using Welnevan.Controller.Services.PoolService;
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
	public class RushHourBanerAnimation : AnimationBuilder
	{
		public const string RushBanerAnim = "Game/RuleBaner/RushHours";
		private const string RushBanerClip = "RushHoursBaner";

		public RushHourBanerAnimation(IPoolService poolService, IAnimationService animationService)
			:base(poolService, animationService)
			{
			}

		public override IAnimationBuilder Build()
		{
			// Runs before the banner is added, so the base placement of scale, position and
			// rotation does not touch the banner. Its placement comes only from the SetParent call
			// below, using the builder's parent.
			base.Build();
			AddAnimator(RushBanerAnim);
			var animator = this.animators[RushBanerAnim];

			GetFxComponent(animator.gameObject).SetCompletedCallback(RushBanerClip, OnCompleted);

			animator.transform.SetParent(parent, false);
			return this;
		}
	}
}
