/*
 * Clips a police sprite between two bounds: one edge of its current cell, chosen as in the car
 * clipper, and the opposite edge of the cell next to startPosition.
 */
using Welnevan.Controller.Utils;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.View.Clip
{
    public class PoliceClipper : Clipper, IClipper, Destroyable
    {
        public PoliceClipper(IBoardView view) : base(view)
        {
        }

        /// <summary>
        /// Example: Direction 2, field at (3, 5) and start at (3, 8) set _MinY to the upper edge of
        /// (3, 5) and _MaxY to the lower edge of (3, 7). Directions 4, 1 and 3 shift the start by
        /// +1 in y, +1 in x and -1 in x and set the remaining bound in the same way; other
        /// directions keep the reset range.
        /// </summary>
        protected override void ModifyMaterialValue(Material material, Point startPosition)
        {
            Vector2 dimensions = View.LayerService.GetDimensions();
            if (FieldView.Model.Direction == 2)
            {
                material.SetFloat(MinY, CalculateDownDirectionValue(dimensions, FieldView.Model.Position));

                startPosition.Set(startPosition.x, startPosition.y - 1);
                material.SetFloat(MaxY, CalculateUpDirectionValue(dimensions, startPosition));
            }
            else if (FieldView.Model.Direction == 4)
            {
                material.SetFloat(MaxY, CalculateUpDirectionValue(dimensions, FieldView.Model.Position));

                startPosition.Set(startPosition.x, startPosition.y + 1);
                material.SetFloat(MinY, CalculateDownDirectionValue(dimensions, startPosition));
            }
            else if (FieldView.Model.Direction == 1)
            {
                material.SetFloat(MinX, CalculateLeftDirectionValue(dimensions, FieldView.Model.Position));

                startPosition.Set(startPosition.x + 1, startPosition.y);
                material.SetFloat(MaxX, CalculateRightDirectionValue(dimensions, startPosition));
            }
            else if (FieldView.Model.Direction == 3)
            {
                material.SetFloat(MaxX, CalculateRightDirectionValue(dimensions, FieldView.Model.Position));

                startPosition.Set(startPosition.x - 1, startPosition.y);
                material.SetFloat(MinX, CalculateLeftDirectionValue(dimensions, startPosition));
            }
        }
    }
}
