/*
 * Destroyable map button that exposes its index and GameObject.
 */
using UnityEngine;

namespace Welnevan.View
{
	public interface IMapButton : Destroyable
	{
		int Index { get; }

		GameObject GO { get; }
	}
}
