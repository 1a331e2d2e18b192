/*
 * A clipping behaviour: Init binds it to a field view, and Clip then runs it from a start
 * position.
 */
using Welnevan.View;
using Point = Welnevan.Controller.Utils.Point;

namespace Welnevan.Controller.Services.Game.View.Clip
{
    public interface IClipper: Destroyable
    {
        void Init(IFieldView field);

        void Clip(Point startPosition);
    }
}
