/*
 * Closed, non-generic subclass so that Unity can serialize a map from string to GameObject in
 * fields.
 */
using System;
using UnityEngine;

namespace Welnevan.View
{
	[Serializable]
	public class StringToGameObjectDictionary : SerializableDictionary<string, GameObject>
	{

	}
}
