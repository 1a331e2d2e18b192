/*
 * Extends IBehaviour with a list of its field elements and an Escape whose IHitAction is optional
 * and defaults to null.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View.Hit;

namespace Welnevan.Controller.Services.Game.Controller.Behaviours
{
    public interface ISmogBehaviour : IBehaviour
    {
        List<IFieldModel> Elements();
        void Escape(IFieldModel fieldModel, bool addScores, IHitAction action = null);
    }
}
