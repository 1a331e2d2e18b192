/*
 * Extends IAnimationService with factory methods, each returning an IAnimationBuilder for a named
 * game effect such as car, weather, police, banner, score and episode animations. The results are
 * builders, so callers can still chain setters and Build on them.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.Game.Model;

using Welnevan.Model.Game.Objects;

using UnityEngine;

namespace Welnevan.Controller.Services.AnimationService
{
	public interface ICarAnimationService : IAnimationService, Updatable
	{
		IAnimationBuilder GetSleepAnimation ();
		IAnimationBuilder GetBlockadeAnimation (int value);
		IAnimationBuilder GetTarpaulinAnimation (Sprite color);
		IAnimationBuilder GetRollerAnimation ();
		IAnimationBuilder GetDriveSmokeAnimation ();
		IAnimationBuilder GetHelicopterAnimation ();
		IAnimationBuilder GetSnowStartAnimation ();
		IAnimationBuilder GetSnowEndAnimation ();
		IAnimationBuilder GetJokerSplashAnimation (Color color);
		IAnimationBuilder GetPoliceLight ();
		IAnimationBuilder GetMegaPoliceFlame ();
		IAnimationBuilder GetRushSparkleAnimation ();
		IAnimationBuilder GetGrassStartAnimation ();
		/// <summary>
		/// Clown and car boom animations take an explicit position and scale, and GetCarBoom also
		/// takes a completion action.
		/// </summary>
		IAnimationBuilder GetClownAnimation (Vector2 position, Vector2 scale);
		IAnimationBuilder GetCarBoom (Vector2 position, Vector2 scale, System.Action onComplete);
		/// <summary>
		/// Banner animations take their text, plus a sprite for rule banners and a won flag, title
		/// and description for result banners.
		/// </summary>
		IAnimationBuilder GetRuleBanerAnimation (string text, Sprite sprite);
		IAnimationBuilder GetRushHourBackgroundAnimation ();
		IAnimationBuilder GetEndOfSpaceBanerAnimation (string text);
		IAnimationBuilder GetResultBanerAnimation (bool hasWon, string title, string description);
		/// <summary>
		/// Score animations take the score and a color given as a string.
		/// </summary>
		IAnimationBuilder GetScoreAnimation (int score, string color);
		IAnimationBuilder GetComboTextAnimation (string asset);
		IAnimationBuilder GetRushHourScoreAnimation (int score, string color);
		/// <summary>
		/// Episode finish takes a vertical position, a name and a completion action.
		/// </summary>
		IAnimationBuilder GetEpisodeFinishAmimation (float yPos, string name, System.Action onComplete);
	}
}
