/*
 * Tutorial popup variant with a description and no button; it uses the FtuePopup builder chain and
 * closes through Back.
 */
using Welnevan.Controller.Services;

namespace Welnevan.View
{
	public class FtueUnmodalSmallPopup : FtuePopup
	{
		public const string GUI = "tutorial/TutorialWhite/Win_Tutorial_Step4_5_7.prefab";

		public FtueUnmodalSmallPopup(ICarServices services) : base(services, GUI)
		{

		}

		public FtuePopup Build(string description, System.Action onClose)
		{
			return SetupDescription(description)
				.Finish(onClose);
		}
	}
}
