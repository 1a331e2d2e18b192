/*
 * Declares a moves counter with a screen position. It is initialised with an audio service and
 * updated with a whole-number move count.
 */
using UnityEngine;
using Welnevan.Controller.Services.AudioService;

namespace Welnevan.View.Game.MovesLeftAnimator
{
    public interface IMovesLeftAnimator 
    {
        Vector2 Position { get; }
        void Init(IAudioService audioService);
        void SetMoves(int value);
    }
}
