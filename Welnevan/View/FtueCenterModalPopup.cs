/*
 * Tutorial popup variant whose button label and description both come from fixed translation keys,
 * so Build needs only the close callback.
 */
using Welnevan.Controller.Services;

namespace Welnevan.View
{
	public class FtueCenterModalPopup : FtuePopup
	{
		public const string GUI = "tutorial/TutorialWhite/Win_Tutorial_Step1.prefab";

		public FtueCenterModalPopup(ICarServices services) : base(services, GUI)
		{

		}

		public FtuePopup Build(System.Action onClose)
		{
			return SetupButton("Ftue_Button")
				.SetupDescription("Ftue_Description1")
				.Finish(onClose);
		}
	}
}
