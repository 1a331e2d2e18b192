/*
 * Parse receives a frame GameObject, a dark flag and a two-dimensional bool array.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Background
{
	public interface IFrameParser
	{
		void Parse(GameObject frame, bool isDark, bool[,] array);
	}
}
