/*
 * Builds numbered stake prefab paths by color: GetStake(2, FieldColor.Blue) takes
 * "cone/Blue/Cone.prefab" and inserts the number before the extension, giving
 * "cone/Blue/Cone2.prefab".
 */
using System;

namespace Welnevan.Model
{
	public static class StakeTypes
	{
		public static string GetStake(int num, FieldColor color)
		{
			return GetStakePath(color).Replace(".prefab", num + ".prefab");
		}

		private static string GetStakePath(FieldColor color)
		{
			switch (color)
			{
				case FieldColor.Blue: return "cone/Blue/Cone.prefab";
				case FieldColor.Green: return "cone/Green/Cone.prefab";
				case FieldColor.Orange: return "cone/Orange/Cone.prefab";
				case FieldColor.Red: return "cone/Red/Cone.prefab";
				case FieldColor.Violet: return "cone/Violet/Cone.prefab";
				case FieldColor.Yellow: return "cone/Yellow/Cone.prefab";
				// None and any other color not listed fall back to the black cone path.
				default: return "cone/Black/Cone.prefab";
			}
		}

		public const int MAX_STAGES = 3;
	}
}
