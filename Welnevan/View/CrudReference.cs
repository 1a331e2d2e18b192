using System;
using UnityEngine;

namespace Welnevan.View
{
	/// <summary>
	/// The root of the crud asset bundle: the board's sprites by their path (tiles, rails, targets,
	/// boost packs) and the materials of the board's renderers, the clipping one a car takes while it
	/// drives in or out of the board and the default one it gets back.
	/// </summary>
	public class CrudReference : MonoBehaviour
	{
		[Serializable]
		public class StringToSpriteDictionary : SerializableDictionary<string, Sprite>
		{
			/// <summary>
			/// The bundle held a sprite for every path the board draws; where the crud is blank (no art), a path it
			/// lacks gets a blank sprite named after it, so that each field and palette item keeps the asset's name.
			/// </summary>
			public new bool TryGetValue(string path, out Sprite sprite)
			{
				// A null path is never filled in, so only it, or a null stored under a path, gives
				// false. Any other missing path gets a 1x1 sprite that is stored, so later lookups
				// reuse it rather than making another texture.
				if (!base.TryGetValue(path, out sprite) && path != null)
				{
					sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
					sprite.name = path;
					this[path] = sprite;
				}
				return sprite != null;
			}
		}

		public StringToSpriteDictionary PathToSprite = new StringToSpriteDictionary();
		public Material Clip;
		public Material SpritesDefault;
	}
}
