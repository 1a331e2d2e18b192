/*
 * Shows the pooled booster frame over the cell chosen for the clean-field boost. Update accepts
 * only existing, unblocked tiles; other points are ignored and Point keeps its previous value. The
 * frame is taken from the pool on first use, moved on later updates and returned by Destroy, after
 * which the next Update takes a fresh one.
 */
using UnityEngine;
using Welnevan.View;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.Game.Controller.Boost.CleanField
{
	public class CleanFieldIndicator : ICleanFieldIndicator, Destroyable
	{
		private readonly IBoardModel Model;
		private readonly IBoardView View;
		private GameObject go;
		
		public CleanFieldIndicator(IBoardModel model, IBoardView view)
		{
			Model = model;
			View = view;
		}
		
		public Utils.Point Point { get; private set; }
		
		public void Update(Utils.Point point)
		{
			var tile = Model.GetTile(point.x, point.y);
			
			if (tile != null && !tile.IsBlocked)
			{
				Point = point;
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
			CreateGoIfEmpty();
			
			Vector2 point = View.PositionProvider.GetPosition(Point);
			go.transform.position = new Vector3(point.x, point.y, -2.5f);
		}
		
		private void CreateGoIfEmpty()
		{
			if (go == null)
			{
				go = View.PoolService.GetObject("Game/Boost/BoosterFrame");
				// The child sprite is set on every fetch because PoliceIndicator takes the same
				// pooled prefab with a different icon.
				go.transform.FindChild("icon_BoosterFieldDestroy00_2x").GetComponent<SpriteRenderer>().sprite = View.SpriteFactoryService.GetDynamic("icons/icon_BoosterFieldDestroy00_2x");
				go.transform.localScale = Vector3.one;
			}
		}
	}
}
