/*
 * Clips a car sprite along one edge of the cell it currently occupies, choosing the edge from the
 * model's Direction.
 */
using Welnevan.Controller.Utils;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.View.Clip
{
    public class CarClipper : Clipper, IClipper, Destroyable
    {
        public CarClipper(IBoardView view) : base(view)
        {
        }

        /// <summary>
        /// Direction 2 sets _MinY to the cell's upper edge, 4 sets _MaxY to its lower edge, 1 sets
        /// _MinX to its right edge and 3 sets _MaxX to its left edge; any other value keeps the
        /// full 0 to 1 range from ResetValues.
        /// </summary>
        protected override void ModifyMaterialValue(Material material, Point startPosition)
        {
            Vector2 dimensions = View.LayerService.GetDimensions();
            if (FieldView.Model.Direction == 2)
            {
                material.SetFloat(MinY, CalculateDownDirectionValue(dimensions, FieldView.Model.Position));
            }
            else if (FieldView.Model.Direction == 4)
            {
                material.SetFloat(MaxY, CalculateUpDirectionValue(dimensions, FieldView.Model.Position));
            }
            else if (FieldView.Model.Direction == 1)
            {
                material.SetFloat(MinX, CalculateLeftDirectionValue(dimensions, FieldView.Model.Position));
            }
            else if (FieldView.Model.Direction == 3)
            {
                material.SetFloat(MaxX, CalculateRightDirectionValue(dimensions, FieldView.Model.Position));
            }
        }
    }
}
