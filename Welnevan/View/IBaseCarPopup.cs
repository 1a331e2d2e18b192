/*
 * Popup contract that adds Back and UpdateAnimator to IView and Destroyable.
 */
namespace Welnevan.View
{
	public interface IBaseCarPopup : IView, Destroyable
	{
		void Back();
		void UpdateAnimator();
	}
}
