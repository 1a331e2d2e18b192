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

		}

		public StringToSpriteDictionary PathToSprite = new StringToSpriteDictionary();
		public Material Clip;
		public Material SpritesDefault;
	}
}
