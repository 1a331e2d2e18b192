/*
 * Turns a target's type string into a TARGETS value, then maps that value to a board ground asset
 * path, a prefab path and a banner string. GetByContent comes first, and its result feeds the
 * other three lookups. Values a lookup doesn't list get null or an empty string.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.Model
{
	public static class TargetTypeUtils
	{
		/// <summary>
		/// Keys are upper case, and lookups upper-case the type first, so "train" and "Train" both
		/// give Train.
		/// </summary>
		private static readonly Dictionary<string, TARGETS> targetsMap = new Dictionary<string, TARGETS>
		{
			{"AMBULANCE", TARGETS.Ambulance},
			{"TRAIN", TARGETS.Train},
			{"SNOW", TARGETS.Snow},
			{"CHOPPER", TARGETS.Chopper},
			{"GRASS", TARGETS.Grass},
			{"WRECK", TARGETS.Wreck}
		};
		
		public static TARGETS GetByContent(Target target) {
			if (targetsMap.ContainsKey(target.type.ToUpper())) {
				return targetsMap[target.type.ToUpper()];
			}
			// Unknown types fall back to Unssuported, which every lookup below treats as unlisted.
			return TARGETS.Unssuported;
		}

		public static string GetTargetGroundAsset(TARGETS target)
		{
			if(target.Equals(TARGETS.Train))
			{
				return "Editor/Board/Railroad";
			}
			if(target.Equals(TARGETS.Snow))
			{
				return "Editor/Board/Snow";
			}
			if(target.Equals(TARGETS.Grass))
			{
				return "Editor/Board/Grass";
			}
			// Ambulance, Chopper and Wreck get null here, so callers must check before loading.
			return null;
		}

		public static string GetPrefabPath(TARGETS target)
		{
			if (target == TARGETS.Ambulance) return "ambulance/Ambulance.prefab";
			if (target == TARGETS.Chopper) return "helicopterLanding/helicopterLanding.prefab";
			if (target == TARGETS.Snow) return "snow/Snow.prefab";
			if (target == TARGETS.Train) return "train/Train.prefab";
			if (target == TARGETS.Wreck) return "wreck/Wreck.prefab";
			if (target == TARGETS.Grass) return "grass/Grass.prefab";

			// Unlisted values get an empty path here, not null.
			return String.Empty;
		}

		public static string GetBanerText(TARGETS target)
		{
			if (target == TARGETS.Ambulance ) return "GameTargetRule_AmbulanceDescription";
			if (target == TARGETS.Chopper ) return "GameTargetRule_ChopperDescription";
			if (target == TARGETS.Snow ) return "GameTargetRule_SnowDescription";
			if (target == TARGETS.Train ) return "GameTargetRule_TrainDescription";
			if (target == TARGETS.Wreck ) return "GameTargetRule_WreckDescription";
			if (target == TARGETS.Grass ) return "GameTargetRule_GrassDescription";

			return string.Empty;
		}
	}
}
