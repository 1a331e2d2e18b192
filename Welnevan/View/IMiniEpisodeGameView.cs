namespace Welnevan.View
{
	/// <summary>The game view of a mini episode level.</summary>
	public interface IMiniEpisodeGameView : IGameView
	{
	}
}
