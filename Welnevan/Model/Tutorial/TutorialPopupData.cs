/*
 * Describes a tutorial popup's asset, name, description and board number; the two-argument
 * constructor sets only asset and board.
 */
using Welnevan.Controller.Utils;
using Welnevan.Model.Static;

namespace Welnevan.Model.Tutorial
{
	public class TutorialPopupData : CarStaticData
	{
		public string asset;
		public string name;
		public string description;
		public int board;

		public TutorialPopupData()
		{
		}

		public TutorialPopupData(string assetPath, int boardId)
		{
			asset = assetPath;
			board = boardId;
		}
	}
}
