/*
 * Describes one board field: its type name, color, direction, position, object id and counters for
 * arrows, targets, stakes, signs and other objects. Enum-valued data is stored as ints or strings
 * and converted in properties and helpers. The "x_y" Position string is split into cached integer
 * coordinates the first time they are read.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Board
{
	public class FieldData : CarStaticData
	{
		public List<string> status = new List<string>();

		[StringifyIgnore]
		public string asset;

		public string type;

		public int color;

		public int direction;

		public string position;

		public int objectId;

		public int arrow;

		public int target;

		public int stake;

		public int sign;

		public int stop;

		public int block;

		public int pole;

		public int tarpaulin;

		public int Barrier;

		[StringifyIgnore]
		public int railsDirection;

		[StringifyIgnore]
		public int? positionX;

		[StringifyIgnore]
		public int? positionY;

		[StringifyIgnore]
		public int SeedDirection;

		[StringifyIgnore]
		public int SeedObjectId;

		[StringifyIgnore]
		public string SeedAsset;

		public string Asset
		{
			get { return asset; }
			set { asset = value; }
		}

		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		public FieldColor Color
		{
			get { return (FieldColor)color; }
			set { color = (int)value; }
		}

		public int Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		public int Arrow
		{
			get { return arrow; }
			set { arrow = value; }
		}

		public int Target
		{
			get { return target; }
			set { target = value; }
		}

		public int ObjectId
		{
			get { return objectId; }
			set { objectId = value; }
		}

		public string Position
		{
			get { return position; }
			set { position = value; }
		}

		public List<string> Status
		{
			get { return status; }
			set { status = value; }
		}

		public FieldColor Tarpaulin
		{
			get { return (FieldColor)tarpaulin; }
			set { tarpaulin = (int)value; }
		}

		/// <summary>
		/// PositionX and PositionY parse Position once and cache both values, so a later change to
		/// Position does not refresh them.
		/// </summary>
		public int PositionX
		{
			get
			{
				if (!positionX.HasValue)
				{
					ParsePositions();
				}

				return positionX.Value;
			}
		}

		public int PositionY
		{
			get
			{
				if (!positionY.HasValue)
				{
					ParsePositions();
				}

				return positionY.Value;
			}
		}

		public int RailDirection
		{
			get { return railsDirection; }
			set { railsDirection = value; }
		}

		/// <summary>
		/// Enum.Parse without an ignore-case flag is case-sensitive, so type must match a FIELDS
		/// name exactly; otherwise an ArgumentException is thrown.
		/// </summary>
		public FIELDS getType()
		{
			return (FIELDS) Enum.Parse(typeof(FIELDS), type);
		}

		public void setType(FIELDS gameEnum)
		{
			type = gameEnum.ToString();
		}

		/// <summary>
		/// Compares the stored name with the enum name exactly; a null type throws
		/// NullReferenceException.
		/// </summary>
		public bool isTypeOf(FIELDS fieldType)
		{
			return type.Equals(fieldType.ToString());
		}

		/// <summary>
		/// Status entries are enum names, so this is an exact string match on
		/// CarStateTypes.ToString().
		/// </summary>
		public bool hasStatus(CarStateTypes fieldStatus)
		{
			return status.IndexOf(fieldStatus.ToString()) != -1;
		}

		public override string ToString()
		{
			return
				" | (position:" + position +
				" - objectId:" + objectId +
				" - type:" + type +
				" - direction:" + direction +
				" - arrow:" + arrow +
				" - barrier:" + Barrier +
				") | ";
		}

		/// <summary>
		/// Splits on '_': "4_7" gives X 4 and Y 7. A Position without two integer parts makes
		/// int.Parse or the array index throw.
		/// </summary>
		private void ParsePositions()
		{
			string[] values = Position.Split(new[] { '_' });
			positionX = int.Parse(values[0]);
			positionY = int.Parse(values[1]);
		}
	}
}
