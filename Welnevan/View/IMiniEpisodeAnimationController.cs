/*
 * Takes mini-episode progress and callbacks for episode completion and animation end through
 * Setup, and runs through Animate.
 */
using System;
using Welnevan.Model.Player;

namespace Welnevan.View
{
	public interface IMiniEpisodeAnimationController
	{
		void Animate();

	    void Setup(MiniEpisodeProgress progress, Action onEpisodeComplete, Action onAnimationFinished);
	}
}
