/*
 * Derives a car's color from an asset name by searching it, ignoring case, for a color word,
 * returning either that word or a matching splash Color32. Both methods test the colors in the
 * same fixed order, and the first match wins.
 */
using System;
using UnityEngine;

namespace Welnevan.Model
{
	public static class CarColorTypes
	{
		/// <summary>
		/// A null asset throws NullReferenceException at the first IndexOf call.
		/// </summary>
		public static string GetColorFromAsset(string asset)
		{
			// Blue is tested first, so a name such as "RedBlueCar" gives "Blue"; any name that
			// contains none of the six words still gives "Orange".
			if (asset.IndexOf("Blue", StringComparison.OrdinalIgnoreCase) >= 0)
				return "Blue";
			else if (asset.IndexOf("Red", StringComparison.OrdinalIgnoreCase) >= 0) 
				return "Red";
			else if (asset.IndexOf("Green", StringComparison.OrdinalIgnoreCase) >= 0)
				return "Green";
			else if (asset.IndexOf("Yellow", StringComparison.OrdinalIgnoreCase) >= 0)
				return "Yellow";
			else if (asset.IndexOf("Violet", StringComparison.OrdinalIgnoreCase) >= 0)
				return "Violet";
			else if (asset.IndexOf("Orange", StringComparison.OrdinalIgnoreCase) >= 0)
				return "Orange";

			return "Orange";
		}

		/// <summary>
		/// Same search order as GetColorFromAsset, but a name with no color word falls through to
		/// new Color(), whose components are all zero (transparent black), not to orange.
		/// </summary>
		public static Color GetSplashColorFromAsset(string asset)
		{
			if (asset.IndexOf("Blue", StringComparison.OrdinalIgnoreCase) >= 0)
				return new Color32(15, 247, 251, 255);
			else if (asset.IndexOf("Red", StringComparison.OrdinalIgnoreCase) >= 0) 
				return new Color32(246, 64, 30, 255);
			else if (asset.IndexOf("Green", StringComparison.OrdinalIgnoreCase) >= 0)
				return new Color32(149, 237, 11, 255);
			else if (asset.IndexOf("Yellow", StringComparison.OrdinalIgnoreCase) >= 0)
				return new Color32(255, 214, 3, 255);
			else if (asset.IndexOf("Violet", StringComparison.OrdinalIgnoreCase) >= 0)
				return new Color32(187, 36, 227, 255);
			else if (asset.IndexOf("Orange", StringComparison.OrdinalIgnoreCase) >= 0)
				return new Color32(248, 145, 0, 255);

			return new Color();
		}

		/// <summary>
		/// Plain string tags kept alongside the color helpers; FLY_TARGET in PrefabUtils holds the
		/// same "Target" value.
		/// </summary>
		public static readonly string TARGET = "Target";
		public static readonly string STAKE = "Stake";
		public static readonly string SMOG = "Smog";
	}
}
