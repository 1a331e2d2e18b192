/*
 * Tutorial popup variant on the Step3 prefab, built with a button labelled from the Ftue_Button
 * key plus a description the caller passes in.
 */
using Welnevan.Controller.Services;

namespace Welnevan.View
{
	public class FtueBottomModalPopup : FtuePopup
	{
		public const string GUI = "tutorial/TutorialWhite/Win_Tutorial_Step3.prefab";

		public FtueBottomModalPopup(ICarServices services) : base(services, GUI)
		{

		}

		public FtuePopup Build(string description, System.Action onClose)
		{
			return SetupButton("Ftue_Button")
				.SetupDescription(description)
				.Finish(onClose);
		}
	}
}
