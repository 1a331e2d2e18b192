namespace Welnevan.Model
{
	/// <summary>
	/// Values of a tile's target layer (FieldData.Target): none, or the landing pad of a chopper
	/// (snow and grass count their layers upward from <see cref="None"/>).
	/// </summary>
	public static class TargetLayers
	{
		public const int None = 0;
		public const int Chopper = 1;
	}
}
