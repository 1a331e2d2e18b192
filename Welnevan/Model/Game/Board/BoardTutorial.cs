/*
 * Tutorial settings for a board: helper steps as points, predefined colors and a TutorialType; the
 * list constructor sets only HelperSteps.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Welnevan.Controller.Utils;
using Welnevan.Model.Static;
using Welnevan.Model.Tutorial;

namespace Welnevan.Model.Game.Board
{
	public class BoardTutorial : CarStaticData
	{
		public List<Point> HelperSteps;
		public Collection<int> PredefinedColors;
		public TutorialType Type;

		public BoardTutorial()
		{
		}

		public BoardTutorial(List<Point> steps)
		{
			HelperSteps = steps;
		}
	}
}
