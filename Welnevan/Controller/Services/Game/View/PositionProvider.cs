/*
 * Converts between grid cells and world positions inside a view rectangle. The field size is the
 * shorter side divided by 9. A board of Dimension cells is centred inside a 9×9 square, and that
 * square is centred along the longer side. Rows grow downward as negative world y.
 * SetPositionAndSize computes the values in dependency order: field size, offset, tile scale,
 * top-left cell centre, camera y.
 */
using System.Collections.Generic;
using UnityEngine;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.View
{
	public class PositionProvider : IPositionProvider
	{
		public static readonly int GridSize = 9;
		public static readonly float TileSize = 102f;
		public static readonly int PixelPerUnit = 100;
		public Vector3 TileScale { get; private set; }
		public float CameraPositionY { get; private set; }
	    private readonly Rect ViewRect;
		private readonly Point Dimension;
	    private Point gridPosition;
		private float fieldSize;
		private Vector2 positionOffset;
		private Vector2 topLeftCorner;

		public PositionProvider(Rect viewRect, Point dimension)
		{
			ViewRect = viewRect;
			Dimension = dimension;
			SetPositionAndSize();
		}

		public float GetFieldSize()
		{
			return fieldSize;
		}

		/// <summary>
		/// Only points past the left or top edge map to (-1,-1); other points round their distance
		/// from cell (0,0)'s centre to whole fields. With corner (1.5,-2) and field size 1, x 3.4
		/// gives round(1.9) = 2. Points past the right or bottom edge give indices at or above
		/// Dimension.
		/// </summary>
		public Point GetGridPosition(Vector2 position)
		{
			if (position.x < topLeftCorner.x - fieldSize/2 || position.y > topLeftCorner.y + fieldSize/2)
			{
				gridPosition.Set(-1, -1);
			}
			else
			{
				Vector2 temp = topLeftCorner - position;
				float x = Mathf.Abs(temp.x / (fieldSize * Dimension.x));
				float y = Mathf.Abs(temp.y / (fieldSize * Dimension.y));

				gridPosition.Set(Mathf.RoundToInt(x * Dimension.x), Mathf.RoundToInt(y * Dimension.y));
			}
			
			return gridPosition;
		}

		public Vector2 GetPosition(Point position)
		{
			return GetStartPosition(position) + positionOffset;
		}
		
		/// <summary>
		/// Scales a 102-pixel tile at 100 pixels per unit to exactly one field. A field size of 1
		/// gives 100/102 ≈ 0.98.
		/// </summary>
		public float GetTileScale()
		{
			return GetFieldSize() / TileSize * PixelPerUnit;
		}

		/// <summary>
		/// Needs at least one field, because an empty list counts as even and reads index -1. An
		/// odd count uses the middle field.
		/// </summary>
		public Vector2 GetMatchCenter(List<IFieldModel> list)
		{
			if(list.Count % 2 == 0)
			{
				return GetPositionOfEvenMatch(list);
			}
			else
			{
				return GetPosition(list[(list.Count - 1) / 2].Position);
			}
		}

		private Vector2 GetStartPosition(Point position)
		{
            // Returns the centre of the cell relative to the board origin. Cell (0,0) with field
            // size 1 is (0.5,-0.5).
            return new Vector2((fieldSize / 2) + (position.x * fieldSize), - ((fieldSize / 2) + (position.y * fieldSize)));
		}
		
		private void SetPositionAndSize()
		{
			fieldSize = CalculateFieldSize();
			positionOffset = CalculatePositionOffset();
			TileScale = new Vector3(GetTileScale(), GetTileScale(), 1);
			topLeftCorner = GetPosition(new Point(0, 0));
			CameraPositionY = CalculateCameraPosition();
		}
		
		private float CalculateCameraPosition()
		{
			return ViewRect.y + ViewRect.height / 2f;
		}

		private float CalculateFieldSize()
		{
			if(IsHorizontal())
			{
				return ViewRect.height / GridSize;
			}
			return ViewRect.width / GridSize;
		}


		private bool IsHorizontal()
		{
			return ViewRect.width > ViewRect.height;
		}

		/// <summary>
		/// Example: a 9×12 rect at the origin with Dimension (7,9) gives field size 1. The offset
		/// is (1,0) from the grid, plus (0,-1.5) from the longer side, which is (1,-1.5). So cell
		/// (0,0) sits at (1.5,-2).
		/// </summary>
		private Vector2 CalculatePositionOffset()
		{
			float offsetX = ViewRect.x + ((fieldSize * (GridSize - Dimension.x)) / 2);
			float offsetY = ViewRect.y - ((fieldSize * (GridSize - Dimension.y)) / 2);
			return new Vector2(offsetX, offsetY) + CalculateDimensionDiffOffset();
		}

		private Vector2 CalculateDimensionDiffOffset()
		{
			if (IsHorizontal())
			{
				return new Vector2(GetHalfedDimensionDiff(), 0);
			}
			return new Vector2(0, -GetHalfedDimensionDiff());
		}

		private float GetHalfedDimensionDiff()
		{
			return Mathf.Abs(ViewRect.width - ViewRect.height) / 2;
		}

		/// <summary>
		/// Starts from the field just before the middle. If the first field lies further left, the
		/// match is horizontal and is shifted right by half a field; otherwise it is shifted half a
		/// field up in world y.
		/// </summary>
		private Vector2 GetPositionOfEvenMatch(List<IFieldModel> list)
		{
			var fieldPosition = list[list.Count / 2 -1].Position;
			var position = GetPosition(fieldPosition);
			if (list[0].Position.x < fieldPosition.x)
			{
				position.x += GetFieldSize() / 2;
			}
			else
			{
				position.y += GetFieldSize() / 2;
			}
			return position;
		}
	}
}
