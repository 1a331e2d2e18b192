using WelnevanCommon.Model;
using WelnevanCommon.Model.ClickerConfig;
using WelnevanCommon.Model.Updateable;
using Welnevan.Controller.Services.ClickerConfigService;
using Welnevan.Model.ClickerConfig;
using Welnevan.Model.Materials;
using Facebook.MiniJSON;
using Welnevan.Model.Game;
using Welnevan.Controller.Services;

namespace Welnevan.Model.Player {
	public class ServerVersions : Versions {

		public bool synchronized;
		
	}
}
