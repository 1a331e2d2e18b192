using Welnevan.Controller.Services.Game.View;
using Welnevan.View.Game.RibbonAnimator;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
	/// <summary>
	/// Sits on a tutorial screen and plays the game's ribbon (the next car and the moves left) along with the
	/// screen's animation: the clips call <see cref="ShowCar"/>, <see cref="SpawnCar"/> and <see cref="HideCar"/>
	/// by animation event. A spawn shown here costs a move on the ribbon's counter only, not in the game.
	/// </summary>
	public class TutorialRibbonBehaviour : MonoBehaviour
	{
		private IRibbonAnimator ribbonAnimator;
		private IBoardView boardView;
		private TextMeshProUGUI movesLeftText;
		private int movesLeft;

		public void Init(IRibbonAnimator ribbonAnimator, IBoardView boardView, TextMeshProUGUI movesLeftText)
		{
			this.ribbonAnimator = ribbonAnimator;
			this.boardView = boardView;
			this.movesLeftText = movesLeftText;
			// The count is copied once. Spawns lower only this copy, and the game's count stays as
			// it was.
			movesLeft = boardView.Model.MovesLeftController.Count;
			RefreshMovesLeft();
			ShowCar();
		}

		public void ShowCar()
		{
			if (ribbonAnimator != null)
			{
				ribbonAnimator.ShowCar(boardView.Model.ColorController.Get());
			}
		}

		public void SpawnCar()
		{
			if (ribbonAnimator == null)
			{
				return;
			}
			ribbonAnimator.SpawnCar();
			// This stops at 0 and never goes negative.
			if (movesLeft > 0)
			{
				movesLeft--;
			}
			RefreshMovesLeft();
		}

		public void HideCar()
		{
			if (ribbonAnimator != null)
			{
				ribbonAnimator.HideCar();
			}
		}

		/// <summary>
		/// After Clear, the animation events that still arrive do nothing, because ribbonAnimator
		/// and movesLeftText are null.
		/// </summary>
		public void Clear()
		{
			ribbonAnimator = null;
			boardView = null;
			movesLeftText = null;
			movesLeft = 0;
		}

		private void RefreshMovesLeft()
		{
			if (movesLeftText != null)
			{
				movesLeftText.text = movesLeft.ToString();
			}
		}
	}
}
