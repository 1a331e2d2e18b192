/*
 * Single-method contract for objects torn down through Destroy, extended by view interfaces such
 * as IBaseCarView.
 */
namespace Welnevan.View
{
	public interface Destroyable
	{
		void Destroy();
	}
}
