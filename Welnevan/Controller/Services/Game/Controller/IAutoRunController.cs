/*
 * Declares BeforeAutoRun, which takes a Vector2 position and a field, and AutoRun, which takes the
 * field alone.
 */
using Welnevan.Controller.Services.Game.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IAutoRunController
    {
        void BeforeAutoRun(Vector2 position, IFieldModel fieldModel);
        void AutoRun(IFieldModel fieldModel);
    }
}
