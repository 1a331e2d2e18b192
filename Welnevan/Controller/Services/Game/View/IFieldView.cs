/*
 * Contract for a field's view. It links to its model and its GameObject and carries three
 * swappable behaviours: movement, hit and clipping. Each behaviour is assigned through its Set
 * method and read back through the matching property.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View.Clip;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Services.Game.View.Move;
using UnityEngine;
using Point = Welnevan.Controller.Utils.Point;

namespace Welnevan.Controller.Services.Game.View
{
    public interface IFieldView {

        IFieldModel Model { get; }

        IMove Move { get; }

        IHit Hit { get; }

        IClipper Clipper { get; }

        GameObject GO { get; }

        #region Life cycle

        void SetMovement(IMove move);

        void SetHit(IHit move);

        void SetClipper(IClipper clipper);

        #endregion
    }
}
