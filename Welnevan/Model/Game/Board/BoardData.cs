/*
 * Describes one board level: conversion, moves, tutorial, target, randomness and a list of
 * FieldData. Fields are looked up by their Position string through a dictionary built lazily from
 * the list. AddField and RemoveField rebuild that dictionary after each change, so GetField only
 * stays in step with the list when changes go through those two methods.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Board
{
	public class BoardData : CarStaticData
	{
		[StringifyIgnore]
		private ReadOnlyCollection<FieldData> filedsParsed;
		[StringifyIgnore]
		private Dictionary<string, FieldData> fieldsMap;

		public int conversion;
		public int moves;
		public BoardTutorial Tutorial;
		public TargetData target = new TargetData();
		public CarRandomness randomness = new CarRandomness();
		public List<FieldData> fields = new List<FieldData>();

		public int Conversion
		{
			get { return conversion; }
			set { conversion = value; }
		}

		public int Moves
		{
			get { return moves; }
			set { moves = value; }
		}

		public TargetData Target
		{
			get { return target; }
			set { target = value; }
		}

		public CarRandomness Randomness
		{
			get { return randomness; }
			set { randomness = value; }
		}

		public ReadOnlyCollection<FieldData> Fields
		{
			get
			{
				// The ReadOnlyCollection wraps the live list without copying it, so later AddField
				// and RemoveField changes show through. The first access also builds the position
				// map.
				if (filedsParsed == null)
				{
					filedsParsed = new ReadOnlyCollection<FieldData>(fields);
					UpdateMap();
				}

				return filedsParsed;
			}
		}

		public override string ToString()
		{
			return JSON.Stringify(this, true);
		}

		/// <summary>
		/// Never returns null: a position missing from the map yields a new FieldData of type Empty
		/// for that position, and that field is not added to the board.
		/// </summary>
		public FieldData GetField(string position)
		{
			if (fieldsMap == null)
			{
				UpdateMap();
			}

			FieldData field = fieldsMap.ContainsKey(position) ? fieldsMap[position] : null;

			if (field == null)
			{
				field = new FieldData();

				field.Position = position;
				field.setType(FIELDS.Empty);
			}

			return field;
		}

		public bool Contains(FieldData fieldData)
		{
			return fields.Contains(fieldData);
		}

		public bool Contains(Point point)
		{
			// Builds the same "x_y" key that Position uses, so point (3, 5) matches "3_5". It
			// scans the list rather than the map.
			string search = point.x + "_" + point.y;
			for (int i = 0; i < fields.Count; i++)
			{
				if (fields[i].Position.Equals(search))
				{
					return true;
				}
			}
			return false;
		}

		public void RemoveField(FieldData fieldData)
		{
			if (fields.Contains(fieldData))
			{
				fields.Remove(fieldData);
				UpdateMap();
			}
		}

		public void AddField(FieldData fieldData)
		{
			if (!fields.Contains(fieldData))
			{
				fields.Add(fieldData);
				UpdateMap();
			}
		}

		/// <summary>
		/// Positions must be unique, because Dictionary.Add throws ArgumentException on a repeated
		/// key.
		/// </summary>
		private void UpdateMap()
		{
			fieldsMap = new Dictionary<string, FieldData>();
			foreach (FieldData fieldData in fields)
			{
				fieldsMap.Add(fieldData.Position, fieldData);
			}
		}
	}
}
