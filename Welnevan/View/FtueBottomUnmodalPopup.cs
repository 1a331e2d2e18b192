/*
 * Tutorial popup variant with a description but no button, so it closes only when Back plays the
 * show-out animation.
 */
using Welnevan.Controller.Services;

namespace Welnevan.View
{
	public class FtueBottomUnmodalPopup : FtuePopup
	{
		public const string GUI = "tutorial/TutorialWhite/Win_Tutorial_Step2_6.prefab";

		public FtueBottomUnmodalPopup(ICarServices services) : base(services, GUI)
		{

		}

		public FtuePopup Build(string description, System.Action onClose)
		{
			return SetupDescription(description)
				.Finish(onClose);
		}
	}
}
