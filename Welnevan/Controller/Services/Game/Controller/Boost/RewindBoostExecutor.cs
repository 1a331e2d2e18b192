/*
 * Runs the rewind boost, which restarts the level from the snapshot RewindCopier took after the
 * last default player input. Activate shows the indicator and enables the yes button only while
 * that snapshot is usable. Execute locks the view and plays the indicator's out animation. After
 * executeDelay seconds it rebuilds the game from the clone and destroys the current board model.
 */
using Welnevan.View;
using Welnevan.Model;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.Controller.Boost.Rewind;

namespace Welnevan.Controller.Services.Game.Controller.Boost
{
	public class RewindBoostExecutor : IBoostExecutor, Destroyable, Initializable
	{
		public const float executeDelay = 0.75f;
		
		private readonly IBoardModel Model;
		private readonly IBoardView View;
		
		public RewindBoostExecutor(IBoardModel model, IBoardView view)
		{
			Model = model;
			View = view;
			
			Indicator = new RewindIndicator(model, view);
			Copier = new RewindCopier(model);
		}

		public BoostType Type { get { return BoostType.REWIND; } }
		
		public IRewindIndicator Indicator { get; set; }
		
		public IRewindCopier Copier { get; set; }
		
		public Utils.Point DefaultBoostPosition { get; set; }
		
		public void Init()
		{
			Copier.Init();
		}
		
		public void Activate()
		{
			Indicator.Show();
			View.GuiView.BoostPanel.BoostUsePanel.SetYesButtonState(CanUseBoost());
		}
		
		public void Cancel()
		{
			Indicator.Destroy();
		}
		
		public void Execute()
		{
			View.AudioService.PlayOnly("undo_move");
			View.Locker.Increase();
			Indicator.Use();
			View.TweenService.Delay(executeDelay, OnTweenFinished);
		}
		
		/// <summary>
		/// Rewind needs no target cell, so cell choices are ignored.
		/// </summary>
		public void FieldChoose(Utils.Point point)
		{
		}
		
		public void Destroy()
		{
			Indicator.Destroy();
			Copier.Destroy();
		}
		
		private bool CanUseBoost()
		{
			return Copier.IsCloneUsable;
		}
		
		private void OnTweenFinished()
		{
			// The completion and continue callbacks are read here, before Model.Destroy runs on
			// the next line.
			Model.GameService.RewindGame(View.GuiView, Copier.Clone, Model.OnCompleted, Model.OnContinue);
			Model.Destroy();
			View.AnimationService.Clear();
		}
	}
}
