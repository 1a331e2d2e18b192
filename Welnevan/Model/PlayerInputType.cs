namespace Welnevan.Model
{
	/// <summary>
	/// Player input kinds, where DEFAULT is 0 and BOOST is 1.
	/// </summary>
	public enum PlayerInputType
	{
		DEFAULT = 0,
		BOOST = 1
	}
}
