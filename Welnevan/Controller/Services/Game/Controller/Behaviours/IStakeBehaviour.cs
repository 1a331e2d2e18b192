/*
 * Extends IBehaviour with two Escape overloads, one of which adds an IHitAction before the score
 * flag, and DecreaseStake, which also takes a delayed flag.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View.Hit;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public interface IStakeBehaviour : IBehaviour
    {
        void Escape(IFieldModel field, bool addScores);
        void Escape(IFieldModel fieldModel, IHitAction action, bool addScores);
        void DecreaseStake(IFieldModel value, bool delayed, bool addScores);
    }
}
