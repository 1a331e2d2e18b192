/*
 * Closed, non-generic subclass so that Unity can serialize a map from UiType to Sprite in fields.
 */
using System;
using UnityEngine;

namespace Welnevan.View
{
	[Serializable]
	public class UiTypeToSpriteDictionary : SerializableDictionary<UiReference.UiType, Sprite>
	{

	}
}
