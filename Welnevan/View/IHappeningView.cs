namespace Welnevan.View
{
	/// <summary>The view of a happening (a timed event with its own levels).</summary>
	public interface IHappeningView : IBaseCarView
	{
	}
}
