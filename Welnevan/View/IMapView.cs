namespace Welnevan.View
{
	/// <summary>The map of the episodes, the view the game comes back to.</summary>
	public interface IMapView : IBaseCarView
	{
	}
}
