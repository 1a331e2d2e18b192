using UnityEngine;

namespace Welnevan.View
{
	/// <summary>
	/// A whole number set on a prefab in the inspector for the code that shows it to read
	/// (e.g. how many full turns the daily spin wheel makes before it stops).
	/// </summary>
	public class IntValueComponent : MonoBehaviour
	{
		/// <summary>
		/// Public so that Unity serializes it and shows it in the inspector.
		/// </summary>
		public int value;
	}
}
