/*
 * Declares spawn handling driven by input state and position, a settable arrow indicator, and a
 * check for fields that were just spawned.
 */
using Welnevan.Controller.Services.Game.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface ISpawnController
    {
        IArrowIndicator ArrowIndicator { get; set; }
        void OnInput(InputState state, Vector2 position);
        bool CheckIfFieldWasJustSpawned(IFieldModel fieldModel);
    }
}
