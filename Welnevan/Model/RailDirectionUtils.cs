/*
 * Gives the direction of travel on a rail piece, as an int, for the normal and the reversed run.
 * Keys are built with string.Concat, which uses the enum names; a key is either "RAIL_DIRECTION"
 * alone as the default for that piece, or "RAIL_DIRECTION" + "_" + entry direction as the
 * override. Both methods first look for the override key and then fall back to the default for the
 * piece.
 */
using System.Collections.Generic;
using Welnevan.Model;
using UnityEngine;
using Direction = Welnevan.Model.Direction;

namespace Welnevan.Model
{
	public class RailDirectionUtils
	{
		/// <summary>
		/// Reversed run: HORIZONTAL entered from LEFT goes RIGHT, and HORIZONTAL entered from any
		/// other side goes LEFT.
		/// </summary>
		private static readonly Dictionary<string, Direction> reversedMap = new Dictionary<string, Direction>
		{
			{string.Concat(RailDirection.HORIZONTAL, "_", Direction.LEFT), Direction.RIGHT},
			{string.Concat(RailDirection.HORIZONTAL), Direction.LEFT},
			{string.Concat(RailDirection.VERTICAL, "_", Direction.DOWN), Direction.UP},
			{string.Concat(RailDirection.VERTICAL), Direction.DOWN},
			{string.Concat(RailDirection.LEFT_BOTTOM, "_", Direction.LEFT), Direction.DOWN},
			{string.Concat(RailDirection.LEFT_BOTTOM), Direction.LEFT},
			{string.Concat(RailDirection.BOTTOM_RIGHT, "_", Direction.UP), Direction.DOWN},
			{string.Concat(RailDirection.BOTTOM_RIGHT), Direction.RIGHT},
			{string.Concat(RailDirection.RIGHT_TOP, "_", Direction.RIGHT), Direction.UP},
			{string.Concat(RailDirection.RIGHT_TOP), Direction.RIGHT},
			{string.Concat(RailDirection.TOP_LEFT, "_", Direction.LEFT), Direction.UP},
			{string.Concat(RailDirection.TOP_LEFT), Direction.LEFT}
		};

		/// <summary>
		/// Normal run: HORIZONTAL_LEFT gives LEFT, and HORIZONTAL alone gives RIGHT; the override
		/// directions for the corner pieces differ from the reversed table, for example LEFT_BOTTOM
		/// uses RIGHT here and LEFT there.
		/// </summary>
		private static readonly Dictionary<string, Direction> normalMap = new Dictionary<string, Direction>
		{
			{string.Concat(RailDirection.HORIZONTAL, "_", Direction.LEFT), Direction.LEFT},
			{string.Concat(RailDirection.HORIZONTAL), Direction.RIGHT},
			{string.Concat(RailDirection.VERTICAL, "_", Direction.DOWN), Direction.DOWN},
			{string.Concat(RailDirection.VERTICAL), Direction.UP},
			{string.Concat(RailDirection.LEFT_BOTTOM, "_", Direction.RIGHT), Direction.DOWN},
			{string.Concat(RailDirection.LEFT_BOTTOM), Direction.LEFT},
			{string.Concat(RailDirection.BOTTOM_RIGHT, "_", Direction.UP), Direction.RIGHT},
			{string.Concat(RailDirection.BOTTOM_RIGHT), Direction.DOWN},
			{string.Concat(RailDirection.RIGHT_TOP, "_", Direction.LEFT), Direction.UP},
			{string.Concat(RailDirection.RIGHT_TOP), Direction.RIGHT},
			{string.Concat(RailDirection.TOP_LEFT, "_", Direction.DOWN), Direction.LEFT},
			{string.Concat(RailDirection.TOP_LEFT), Direction.UP}
		};

		/// <summary>
		/// Trace: reversed(VERTICAL, DOWN) finds "VERTICAL_DOWN" and returns (int)UP, while
		/// reversed(VERTICAL, LEFT) has no override and returns (int)DOWN from "VERTICAL". A rail
		/// direction with no default key throws KeyNotFoundException.
		/// </summary>
		public static int reversed(RailDirection railDirection, Direction direction)
		{
			if (reversedMap.ContainsKey(string.Concat(railDirection, "_", direction)))
				return (int) reversedMap[string.Concat(railDirection, "_", direction)];
			return (int) reversedMap[string.Concat(railDirection)];
		}

		/// <summary>
		/// Same two-step lookup on normalMap: normal(TOP_LEFT, DOWN) returns (int)LEFT, and
		/// normal(TOP_LEFT, RIGHT) falls back to (int)UP.
		/// </summary>
		public static int normal(RailDirection railDirection, Direction direction)
		{
			if (normalMap.ContainsKey(string.Concat(railDirection, "_", direction)))
				return (int) normalMap[string.Concat(railDirection, "_",direction)];
			return (int) normalMap[string.Concat(railDirection)];
		}
	}
}
