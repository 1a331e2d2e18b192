/*
 * ScriptableObject asset, created from the Welnevan/LocalData menu, holding an array of Vector2
 * key positions.
 */
using UnityEngine;

namespace Welnevan.Model.Static
{
	[CreateAssetMenu(fileName = "LocalData", menuName = "Welnevan/LocalData")]
	public class LocalData : ScriptableObject
	{
		public Vector2[] KeyPositions;
	}
}
