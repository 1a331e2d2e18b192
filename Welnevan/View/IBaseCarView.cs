/*
 * View contract with Show and a Back that returns a CarViewType.
 */
namespace Welnevan.View
{
	public interface IBaseCarView : IView, Destroyable
	{
		CarViewType Back();
		void Show();
	}
}
