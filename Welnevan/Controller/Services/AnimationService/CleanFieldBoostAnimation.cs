/*
 * Plays the field-clean boost effect. Build takes the prefab from the pool, sets its z to -2.5,
 * and links the end of its clip to OnCompleted, which cleans up and runs the builder's callbacks.
 */
using Welnevan.Controller.Services.PoolService;
using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
	public class CleanFieldBoostAnimation : AnimationBuilder
	{
		public const string FieldCleanBoostAnim = "BoosterFieldClean/FieldCleanBoost.prefab";
		private const string FieldCleanClip = "FieldCleanBoost";

		public CleanFieldBoostAnimation(IPoolService poolService, IAnimationService animationService)
			:base(poolService, animationService)
			{
			}

		public override IAnimationBuilder Build()
		{
			// Only z survives here: base.Build then overwrites x and y with the builder's
			// position, so a builder position of (1, 2) gives (1, 2, -2.5).
			AddAnimator(FieldCleanBoostAnim).transform.position = new Vector3(0, 0, -2.5f);
			GetFxComponent(animators[FieldCleanBoostAnim].gameObject).SetCompletedCallback(FieldCleanClip, OnCompleted);
			return base.Build();
		}
	}
}
