/*
 * Hands out UI sprites. The constructor instantiates a prefab through the prefab factory, takes
 * its UiReference table from UiType to sprite, and also indexes that table by each type's name.
 * Sprites loaded at runtime come from CrudReference, which is assigned from outside. The remaining
 * methods map game values, such as prefab names, rail values and reward or boost types, to one of
 * these sprites or paths.
 */
using System;
using System.Collections.Generic;
using Welnevan.View;
using UnityEngine;
using Welnevan.Model;
using Welnevan.Controller.Services.PrefabFactoryService;

namespace Welnevan.Controller.Services.SpriteFactoryService
{
    public class SpriteFactoryService : ISpriteFactoryService
    {
        readonly UiTypeToSpriteDictionary TypeToUiSprite;
        Sprite[] PoliceGlowSprites;

        /// <summary>
        /// Holds the same sprites keyed by the UiType member name, so Get(string) expects names
        /// spelled like the enum members.
        /// </summary>
        readonly Dictionary<string, Sprite> PathToUiSprite = new Dictionary<string, Sprite>();

        public SpriteFactoryService(IPrefabFactoryService service)
        {
            var reference = service.Create("SpriteReference").GetComponent<UiReference>();
            TypeToUiSprite = reference.UiTypeToSprite;

            foreach(var pair in TypeToUiSprite)
                PathToUiSprite.Add(pair.Key.ToString(), pair.Value);
        }

        /// <summary>
        /// Both Get overloads use the dictionary indexer, which throws KeyNotFoundException for a
        /// missing key.
        /// </summary>
        public Sprite Get(UiReference.UiType type)
        { return TypeToUiSprite[type]; }

        public Sprite Get(string path)
        { return PathToUiSprite[path]; }

        public CrudReference CrudReference { get; set; }

        /// <summary>
        /// Unlike Get, a missing resource gives null. CrudReference must be assigned first, or this
        /// throws NullReferenceException.
        /// </summary>
        public Sprite GetDynamic(string resource)
        {
            Sprite ret = null;
            CrudReference.PathToSprite.TryGetValue(resource, out ret);

            return ret;
        }

        /// <summary>
        /// A value of 1 gives the horizontal piece, 2 the vertical one, 3 and 4 the down piece, and
        /// any other value, including zero, the up piece.
        /// </summary>
        public string GetRailsSpritePath(int value)
        {
            switch(value)
            {
                case 1: return SpriteUtils.RAILROAD_HORIZONTAL;
                case 2: return SpriteUtils.RAILROAD_VERTICAL;
                case 3: return SpriteUtils.RAILROAD_DOWN;
                case 4: return SpriteUtils.RAILROAD_DOWN;
                default: return SpriteUtils.RAILROAD_UP;
            }
        }

        public Sprite GetRailsSprite(int value)
        { return GetDynamic(GetRailsSpritePath(value)); }

        /// <summary>
        /// Chosen by the prefix of the prefab name, checked in order; a name that matches none
        /// throws.
        /// </summary>
        public Sprite GetCarInFrameSprite(string prefab)
        {
            if(prefab.StartsWith("violet")) return Get(UiReference.UiType.Merc_rzu);
            if(prefab.StartsWith("orange")) return Get(UiReference.UiType.Cadi_rzu);
            if(prefab.StartsWith("green"))  return Get(UiReference.UiType.Delo_rzu);
            if(prefab.StartsWith("red"))    return Get(UiReference.UiType.Garbi_rzu);
            if(prefab.StartsWith("joker"))  return Get(UiReference.UiType.Joker_rzu);
            if(prefab.StartsWith("yellow")) return Get(UiReference.UiType.Sporty_rzu);
            if(prefab.StartsWith("blue"))   return Get(UiReference.UiType.Suv_rzu);
            if(prefab.StartsWith("clown"))  return Get(UiReference.UiType.Clown_rzu);
            if(prefab.StartsWith("police")) return Get(UiReference.UiType.Police_rzu);

            throw new Exception("Niespodziewana nazwa prefaba: " + prefab);
        }

        /// <summary>
        /// Replaces the .prefab suffix according to direction. With direction 2, "red.prefab"
        /// becomes "redDown"; with 4 it becomes "redUp"; any other direction gives "red".
        /// </summary>
        public string GetSpriteByDirection(int direction, string prefab)
        {
            if(direction == 2)
                return prefab.Replace(".prefab", "Down");
            if(direction == 4)
                return prefab.Replace(".prefab", "Up");

            return prefab.Replace(".prefab", "");
        }

        /// <summary>
        /// Built on the first call and cached, so every caller shares the same array. Frames
        /// numbered 2 to 12 fill slots 0 to 10, and any frame missing from CrudReference stays
        /// null.
        /// </summary>
        public Sprite[] GetPoliceGlowSprites()
        {
            if(PoliceGlowSprites != null)
                return PoliceGlowSprites;

            PoliceGlowSprites = new Sprite[11];
            for(var i = 2; i <= 12; i++)
                PoliceGlowSprites[i -2] = GetDynamic("BoosterCleanLine/CleanLineBoost_Light000" + i);

            return PoliceGlowSprites;
        }

        /// <summary>
        /// Only six prefixes have their own frame; any other prefab, including clown or police
        /// ones, falls back to the Joker frame.
        /// </summary>
        public Sprite GetCarFrameSprite(string prefab)
        {
            if(prefab.StartsWith("violet")) return Get(UiReference.UiType.Violet);
            if(prefab.StartsWith("orange")) return Get(UiReference.UiType.Orange);
            if(prefab.StartsWith("green"))  return Get(UiReference.UiType.Green);
            if(prefab.StartsWith("red"))    return Get(UiReference.UiType.Red);
            if(prefab.StartsWith("yellow")) return Get(UiReference.UiType.Yellow);
            if(prefab.StartsWith("blue"))   return Get(UiReference.UiType.Blue);
            return Get(UiReference.UiType.Joker);
        }

        /// <summary>
        /// REWIND shares the Joker icon; reward types without a case give null.
        /// </summary>
        public Sprite GetRewardIcon(RewardType rewardType)
        {
            switch(rewardType)
            {
                case RewardType.CLEAN: return Get(UiReference.UiType.IconClown);
                case RewardType.POLICE: return Get(UiReference.UiType.IconPolice);
                case RewardType.REWIND: return Get(UiReference.UiType.IconJoker);
                case RewardType.COIN: return Get(UiReference.UiType.IconCoin);
                case RewardType.LIFE: return Get(UiReference.UiType.IconLife);
                case RewardType.JACKPOT: return Get(UiReference.UiType.IconJackpot);
                case RewardType.SMALL_JACKPOT: return Get(UiReference.UiType.IconSmallJackpot);
                case RewardType.MEDIUM_JACKPOT: return Get(UiReference.UiType.IconMediumJackpot);
                case RewardType.FUEL: return Get(UiReference.UiType.IconFuel);
            }

            return null;
        }

        public Sprite GetBoostIcon(BoostType type)
        {
            switch(type)
            {
                case BoostType.CLEAN: return Get(UiReference.UiType.IconClown);
                case BoostType.POLICE: return Get(UiReference.UiType.IconPolice);
                case BoostType.REWIND: return Get(UiReference.UiType.IconJoker);
                case BoostType.MEGAPOLICE: return Get(UiReference.UiType.IconMegaPolice);
            }

            return null;
        }

        /// <summary>
        /// JOKER and REWIND share one ribbon; boost types without a case give null.
        /// </summary>
        public Sprite GetBonusCarRibbonSprite(BoostType type)
        {
            switch(type)
            {
                case BoostType.CLEAN:      return Get(UiReference.UiType.Clown_Ribbon);
                case BoostType.JOKER:      return Get(UiReference.UiType.Joker_Ribbon);
                case BoostType.REWIND:     return Get(UiReference.UiType.Joker_Ribbon);
                case BoostType.POLICE:     return Get(UiReference.UiType.Police_Ribbon);
                case BoostType.MEGAPOLICE: return Get(UiReference.UiType.MegaPolice_Ribbon);
            }

            return null;
        }
    }
}
