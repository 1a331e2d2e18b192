/*
 * Car view whose Show takes a boolean named next.
 */
using UnityEngine;

namespace Welnevan.View
{
	public interface IMiniEpisodeView : IBaseCarView
	{
		void Show(bool next);
	}
}
