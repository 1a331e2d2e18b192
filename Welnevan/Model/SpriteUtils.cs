/*
 * Sprite path constants for board tiles, rails, signs and reward icons, plus a builder for
 * tarpaulin sprite paths.
 */
using UnityEngine;

namespace Welnevan.Model
{
	public static class SpriteUtils
	{
		public static readonly string TILE_DARK = "Board/TileDark";
		public static readonly string TILE_LIGHT = "Board/TileLight";
		public static readonly string RAILROAD_HORIZONTAL = "Railroad/RailroadHorizontal";
		public static readonly string RAILROAD_VERTICAL = "Railroad/RailroadVertical";
		public static readonly string RAILROAD_DOWN = "Railroad/RailroadCornerDown";
		public static readonly string RAILROAD_UP = "Railroad/RailroadCornerUp";
		public static readonly string STOP_SLEEP = "SignSleep/SignSleep";
		public static readonly string STOP_BLOCKADE = "SignBlockade/SignBlockade";
		public static readonly string CHOPPER_LANDING = "helicopterLanding/helicopterLanding";
		public static readonly string GRASS = "grass/Grass";
		public static readonly string SNOW = "snow/Snow";

		/// <summary>
		/// FieldColor.None gives "Tarpaulin/Tarpaulin"; any other value appends its enum name, for
		/// example Red gives "Tarpaulin/TarpaulinRed".
		/// </summary>
		public static string GetTarpulinSprite(FieldColor tarpaulin)
		{
			if (tarpaulin == FieldColor.None)
			{
				return "Tarpaulin/Tarpaulin";
			}

			return "Tarpaulin/Tarpaulin" + tarpaulin.ToString();
		}

		/// <summary>
		/// The icon paths are const, while the paths above are static readonly and are read at run
		/// time.
		/// </summary>
		public const string COIN_ICON = "icons/icon_Coin_2x";
		public const string LIFE_ICON = "icons/icon_Heart10_2x";
		public const string CLEAN_ICON = "icons/icon_BoosterFieldDestroy00_2x";
		public const string POLICE_ICON = "icons/icon_BoosterLineDestroy00_2x";
		public const string REWIND_ICON = "icons/icon_BoosterRewind00_2x";
	}
}
