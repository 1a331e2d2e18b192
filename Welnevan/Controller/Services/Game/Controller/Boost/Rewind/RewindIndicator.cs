/*
 * Shows the rewind boost animation on the GUI canvas. Show takes the pooled object on its first
 * call and registers a completion callback for the clip named by ClipName. Once Use starts the out
 * animation, Destroy does nothing, so cancelling or tearing down cannot pool the object
 * mid-animation. The completion callback returns the object to the pool and clears the flag.
 */
using UnityEngine;
using Welnevan.View;
using Welnevan.Model;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.AnimationService;

namespace Welnevan.Controller.Services.Game.Controller.Boost.Rewind
{
	public class RewindIndicator : IRewindIndicator, Destroyable
	{
		private const string ClipName = "MoveReturnBoost_Used";
		
		private readonly IBoardModel Model;
		private readonly IBoardView View;
		private GameObject go;
		private bool isInUse;
		
		public RewindIndicator(IBoardModel model, IBoardView view)
		{
			Model = model;
			View = view;
		}
		
		public void Show()
		{
			CreateIndicator();
			AddEvent();
		}
		
		public void Use()
		{
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			isInUse = true;
		}
		
		public void Destroy()
		{
			if (!isInUse && go != null)
			{
				View.PoolService.SetObject(go);
				go = null;
			}
		}
		
		private void AddEvent()
		{
			var fx = go.GetComponent<FxComponent>();
			
			if (fx == null)
			{
				// The object may already carry an FxComponent from an earlier use, so one is added
				// only when missing.
				fx = go.AddComponent<FxComponent>();
			}
			
			fx.SetCompletedCallback(ClipName, OnCompleted);
		}
		
		private void OnCompleted(GameObject gameObject)
		{
			View.PoolService.SetObject(go);
			go = null;
			isInUse = false;
		}
		
		private void CreateIndicator()
		{
			if (go == null)
			{
				go = View.PoolService.GetObject("BoosterMoveReturn/BoostMoveReturnAnim.prefab");
				go.transform.SetParent(View.LayerService.GetCanvas(), false);
			}
		}
	}
}
