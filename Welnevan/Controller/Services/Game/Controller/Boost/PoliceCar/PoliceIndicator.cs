/*
 * Shows the line-clear frame for the police car boost across the row of the chosen cell. Update
 * accepts only existing, unblocked tiles; it records the cell and a direction value, then resizes
 * and centres the frame. The span runs from the leftmost to the rightmost unblocked tile anywhere
 * in that row, not only the tiles next to the chosen cell.
 */
using UnityEngine;
using Welnevan.View;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.Game.Controller.Boost.PoliceCar
{
	public class PoliceIndicator : IPoliceIndicator, Destroyable
	{
		private readonly IBoardModel Model;
		private readonly IBoardView View;
		private GameObject go;
		
		public PoliceIndicator(IBoardModel model, IBoardView view)
		{
			Model = model;
			View = view;
		}
		
		public Utils.Point Point { get; private set; }
		
		public int Direction { get; private set; }
		
		public void Update(Utils.Point point)
		{
			var tile = Model.GetTile(point.x, point.y);
			
			if (tile != null && !tile.IsBlocked)
			{
				Point = point;
				// Gives 3 for cells in the left half of the board and 1 otherwise; with width 8, x
				// = 3 gives 6 < 8 and so 3, while x = 4 gives 1.
				Direction = Point.x * 2 < Model.Dimension.x ? 3 : 1;
				UpdateGo();
			}
		}
		
		public void Destroy()
		{
			if (go != null)
			{
				View.PoolService.SetObject(go);
				go = null;
			}
		}
		
		private void UpdateGo()
		{
			GetGo();
			
			var left = FindLeftPosition();
			var right = FindRightPosition();
			var value = right.x - left.x;
			var placement = GetPosition(left, value);
			
			// The animator trigger is the number of columns spanned: left 1 and right 4 give value
			// 3 and trigger "4".
			go.GetComponent<Animator>().SetTrigger((value+1).ToString());
			go.transform.position = new Vector3(placement.x, placement.y, -2.5f);
		}
		
		/// <summary>
		/// Centres on the span. An even value lands on the middle column: left 0, value 6 gives
		/// column 3. An odd value takes the column left of centre and adds half a field: left 1,
		/// value 3 gives column 2 plus half, the midpoint 2.5.
		/// </summary>
		private Vector2 GetPosition(Utils.Point left, int value)
		{
			Vector2 position;
		
			if (value % 2 == 0)
			{
				position = View.PositionProvider.GetPosition(new Utils.Point(left.x + value / 2, left.y));
			}
			else
			{
				position = View.PositionProvider.GetPosition(new Utils.Point(left.x + (value-1) / 2, left.y));
				position = new Vector2(position.x + View.PositionProvider.GetFieldSize() / 2f, position.y);
			}
			
			return position;
		}
		
		/// <summary>
		/// Both scans start at Point, which Update has checked is unblocked, so each result is at
		/// least as far out as Point itself.
		/// </summary>
		private Utils.Point FindRightPosition()
		{
			var x = Point.x;
			var current = new Utils.Point(Point.x, Point.y);
			
			while (x < Model.Dimension.x)
			{
				var tile = Model.GetTile(x, current.y);
				
				if (tile != null && !tile.IsBlocked)
				{
					current.x = x;
				}
				
				x++;
			}
			
			return current;
		}
		
		private Utils.Point FindLeftPosition()
		{
			var x = Point.x;
			var current = new Utils.Point(Point.x, Point.y);
			
			while (x >= 0)
			{
				var tile = Model.GetTile(x, current.y);
				
				if (tile != null && !tile.IsBlocked)
				{
					current.x = x;
				}
				
				x--;
			}
			
			return current;
		}
		
		private void GetGo()
		{
			if (go == null)
			{
				go = View.PoolService.GetObject("Game/Boost/BoosterFrame");
				go.transform.FindChild("icon_BoosterFieldDestroy00_2x").GetComponent<SpriteRenderer>().sprite = View.SpriteFactoryService.GetDynamic("icons/icon_BoosterLineDestroy00_2x");
				go.transform.localScale = Vector3.one;
			}
		}
	}
}
