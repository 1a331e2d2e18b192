/*
 * Destroyable key view that is set up for an episode, refreshed, animated to an episode with a
 * completion callback, and shown with PlayShowIn.
 */
using System;
using UnityEngine;

namespace Welnevan.View
{
    public interface IEpisodeKey : Destroyable
    {
        GameObject Go { get; }

        void Setup(int episode);

	    void Refresh();
	    
        void Animate(int episode, Action onComplete);

        void PlayShowIn();
    }
}
