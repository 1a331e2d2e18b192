/*
 * Describes a board target by a type string, assets and lockit keys, and answers which TARGETS
 * kind it is. Most checks compare type with the enum name while ignoring case, and return false
 * when type is null. isColorTarget compares case-sensitively instead.
 */
using System;
using Welnevan.Controller.Services.Game;
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class Target : CarStaticData
	{
		public string name;

		[MockFactoryType(typeof(TARGETS))]
		public string type;

		public string asset;
		public string groundAsset;

		public string ruleLockit;
		public string wonLockit;
		public string lostLockit;

		public string Name
		{
			get { return name; }
		}

		public TARGETS Type
		{
			// Parsing ignores case, so "train" and "Train" both give TARGETS.Train; an unknown or
			// null type throws.
			get { return (TARGETS)Enum.Parse(typeof(TARGETS), type, true); }
			set { type = value.ToString(); }
		}

		public string Sprite
		{
			// Removes every ".prefab" occurrence, so "cars/red.prefab" becomes "cars/red"; a null
			// asset throws.
			get { return asset.Replace(".prefab",""); }
		}

		public bool isEmpty()
		{
			return type != null && type.Equals(TARGETS.Empty.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isAmbulance()
		{
			return type != null && type.Equals(TARGETS.Ambulance.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isTrain()
		{
			return type != null && type.Equals(TARGETS.Train.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isTram()
		{
			return type != null && type.Equals(TARGETS.Tram.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isChopper()
		{
			return type != null && type.Equals(TARGETS.Chopper.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isSnow()
		{
			return type != null && type.Equals(TARGETS.Snow.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isGrass()
		{
			return type != null && type.Equals(TARGETS.Grass.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isBin()
		{
			return type != null && type.Equals(TARGETS.Bin.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isTire()
		{
			return type != null && type.Equals(TARGETS.Tire.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isBalloon()
		{
			return type != null && type.Equals(TARGETS.Balloon.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isWreck()
		{
			return type != null && type.Equals(TARGETS.Wreck.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The general form of the checks above, for any TARGETS value.
		/// </summary>
		public bool isTarget(TARGETS target)
		{
			return type != null && type.Equals(target.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public bool isColorTarget()
		{
			// isAnyTarget compares with ==, so only the exact enum casing, such as "Blue", counts
			// as a color target.
			return type != null && isAnyTarget(TARGETS.Blue, TARGETS.Green, TARGETS.Orange,
				TARGETS.Red, TARGETS.Violet, TARGETS.Yellow);
		}

		public bool hasGroundElement()
		{
			// True for train, tram or snow targets.
			return isTrain() || isTram() || isSnow();
		}

		private bool isAnyTarget(params TARGETS[] list)
		{
			return Array.Exists(list, t => t.ToString() == type);
		}
	}
}
