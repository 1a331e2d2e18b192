/*
 * Manages the player's name in game state. SetName stores the given name, or a translated
 * placeholder plus a random number when it is empty, and then reports to analytics whether the
 * stored name starts with that placeholder.
 */
using Welnevan.Model.Player;
using UnityEngine;

namespace Welnevan.Controller.Services.NameService
{
    public class NameService : INameService
    {
		private readonly ICarServices Services;
		
		public bool IsNameSet { get { return !string.IsNullOrEmpty(Services.GameStateService.GameState.name); } }

		public NameService(ICarServices services)
		{
			Services = services;
		}
		
		public string GetRandomName()
		{
			// Unity's integer Random.Range excludes the upper bound, so the suffix is 999 to
			// 99999998.
			return Services.TranslationService.Translate("SetName_PlaceholderName") + Random.Range(999, 99999999);
		}

		public void SetName(string name)
		{
			if (string.IsNullOrEmpty(name)) { name = GetRandomName(); }
			
			Services.GameStateService.GameState.name = name;

			// Any name starting with the placeholder text, including one the player typed, is
			// reported as Generic.
			Services.AnalyticsService.DesignEvent("NameSet", 
				name.StartsWith(Services.TranslationService.Translate("SetName_PlaceholderName"))
				? "Generic" : "Name");
		}
	}
}
