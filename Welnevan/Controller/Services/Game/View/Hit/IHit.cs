/*
 * Defines the kinds of hit and a view-side hit effect. Init binds the effect to a field view, and
 * Execute plays it with an onComplete callback, a participant count and a kind.
 */
using System;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    public enum HitType
    {
        Common,
        Boost,
        Source,
        Cleared,
        Destroyed,
        SCORE,
        NOSCORE
    }
    
    public interface IHit {

        void Init(IFieldView fieldView);

        void Execute(Action onComplete, int participantsCount, HitType type);

        void Destroy();
    }
}
