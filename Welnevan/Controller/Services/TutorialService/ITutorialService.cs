/*
 * Initializable tutorial service that exposes the blend and hand drawers and returns popup data
 * for a board id.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Tutorial;

namespace Welnevan.Controller.Services.TutorialService
{
    public interface ITutorialService : Initializable
    {
	    IBlendDrawer BlendDrawer { get; }
	    
	    IHandDrawer HandDrawer { get; }

	    TutorialPopupData GetTutorialPopupData(int boardId);
    }
}
