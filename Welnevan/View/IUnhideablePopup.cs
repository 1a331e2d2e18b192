namespace Welnevan.View
{
	/// <summary>A popup that stays up when the game ends (the popup service hides the others then).</summary>
	public interface IUnhideablePopup : IBaseCarPopup
	{
	}
}
