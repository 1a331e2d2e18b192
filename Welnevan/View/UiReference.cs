/*
 * Declares an attribute that carries a list of element names for classes, and a MonoBehaviour that
 * holds the UiType enum and a public UiTypeToSpriteDictionary field.
 */
using UnityEngine;

namespace Welnevan.View
{
	/// <summary>
	/// The attribute may appear once per class and is inherited by subclasses.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public class ViewVisibleElementsAttribute : System.Attribute
	{
		public readonly string[] Values;

		public ViewVisibleElementsAttribute(params string[] values)
		{
			// The array is kept by reference, not copied.
			this.Values = values;
		}
	}

	public class UiReference : MonoBehaviour
	{
		/// <summary>
		/// Members take integer values by position, starting with None at 0, so inserting or
		/// reordering members shifts every later value, and anything stored as those numbers would
		/// then refer to other members. Pairs such as SoundOn and SOUND_ON are separate values.
		/// </summary>
		public enum UiType
		{
			None, 
			Cadi_rzu,
			Delo_rzu,
			Garbi_rzu,
			Joker_rzu,
			Merc_rzu,
			Sporty_rzu,
			Suv_rzu,
			LifeIcon,
			FakeAva1,
			FakeAva2,
			FakeAva3,
			FakeAva4,
			FakeAva5,
			FakeAva6,
			FakeAva7,
			FakeAva8,
			FakeAva9,
			FakeAva10,
			FakeAva11,
			FakeAva12,
			FakeAva13,
			FakeAva14,
			FakeAva15,
			Violet,
			Orange,
			Green,
			Red,
			Yellow,
			Blue,
			Joker,
			SoundOn,
			SoundOff,
			DefaultAvatar,
			IconCoin,
			IconLife,
			IconClown,
			IconRewind,
			IconPolice,
			IconJoker,
			MusicOn,
			MusicOff,
			SkullOff,
			SkullOn,
			StartOff,
			StarOn,
			IconJackpot,
			IconSmallJackpot,
			Clown_rzu,
			Police_rzu,
			IconMediumJackpot,
			IconBlueGift,
			IconGreenGift,
			IconYellowGift,
			IconPaperGift,
			Police_Ribbon,
			MegaPolice_Ribbon,
			Clown_Ribbon,
			Joker_Ribbon,
			IconMegaPolice,
			IconFuel,
			SOUND_ON,
			SOUND_OFF,
			MUSIC_ON,
			MUSIC_OFF,
			ButtonSound,
			ButtonSoundOff,
			ButtonMusic,
			ButtonMusicOff,
			STAR_SPRITE_GOLD_ON,
			STAR_SPRITE_GOLD_OFF,
			STAR_SPRITE_SILVER_ON,
			STAR_SPRITE_SILVER_OFF
		}

		public UiTypeToSpriteDictionary UiTypeToSprite = new UiTypeToSpriteDictionary();
	}
}
