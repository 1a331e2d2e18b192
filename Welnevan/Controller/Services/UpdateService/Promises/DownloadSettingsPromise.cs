/*
 * Obtains the game settings, downloading them when the update service asks for it and otherwise
 * falling back to settings in memory or local storage. Execute records the chosen version, starts
 * timing, assigns the A/B test and sends a request with the test id, a language code and the
 * version. On success the settings are stored and OnDone is raised. On failure, or when no
 * download is needed, CheckSettings accepts in-memory settings, then stored ones whose version is
 * recent enough, and raises OnBroke otherwise.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Utils.Executor;
using UnityEngine;

namespace Welnevan.Controller.Services.UpdateService.Promises {
	public class DownloadSettingsPromise : Promise {
		/// <summary>
		/// Languages for which localized settings are requested; any other system language falls
		/// back to DefaultSystemLangauge.
		/// </summary>
		public readonly HashSet<SystemLanguage> AvailableLanguages;
		public readonly SystemLanguage DefaultSystemLangauge;
		public override event Action OnDone;
		public override event Action OnBroke;

		public DownloadSettingsPromise(ICarServices services) : base(services) {
			AvailableLanguages = new HashSet<SystemLanguage> {
				SystemLanguage.English, SystemLanguage.German, SystemLanguage.French,
				SystemLanguage.Italian, SystemLanguage.Portuguese, SystemLanguage.Russian,
				SystemLanguage.Spanish, SystemLanguage.Japanese, SystemLanguage.Korean,
				SystemLanguage.Polish
			};
			DefaultSystemLangauge = SystemLanguage.English;
		}

		public override void Execute() {
			if (Services.UpdateService.ShouldDownloadSettings()) {
				var version = GetSettingsVersion();
				Services.UpdateService.SettingsVersion = version;
				Services.MeasureService.Start(MeasureService.MeasureType.DownloadSettings);
				// Runs before the request is built, because the request reads TestId right after.
				Services.AbTestService.TryAssign();
				Services.HttpService.Send(
					new HttpService.Requests.GetSettingsRequest(Services.AbTestService.TestId,
					TranslationServices.Languages.GetLanguageCode(GetAvailableSystemLanguage()), version),
					OnSuccess,
					OnFail
				);
			} else {
				CheckSettings();
			}
		}

		private SystemLanguage GetAvailableSystemLanguage(){
			// For example, a Dutch system language is not in the set, so the English code is sent.
			return AvailableLanguages.Contains(Application.systemLanguage) ? Application.systemLanguage : DefaultSystemLangauge;
		}


		private void OnSuccess(HttpService.Requests.GetSettingsRequest req) {
			Services.MeasureService.Finish(MeasureService.MeasureType.DownloadSettings, true);
			// ReplaceSettings is used only when nothing is loaded yet; otherwise only the
			// UpdateService.Settings property is assigned.
			if (Services.SettingsService.Content == null) {
				Services.UpdateService.ReplaceSettings(req.Settings);
			} else {
				Services.UpdateService.Settings = req.Settings;
			}
			OnDone();
		}

		/// <summary>
		/// A failed download is not fatal by itself: CheckSettings can still complete the promise
		/// from existing settings.
		/// </summary>
		private void OnFail(int errorCode) {
			Services.MeasureService.Finish(MeasureService.MeasureType.DownloadSettings, false);
			CheckSettings();
		}

		private void CheckSettings() {
			if (SettingsExists()) {
				OnDone();
			} else if (Services.LocalStorageService.DoesExist<Model.Game.Settings>() &&
			           Services.UpdateService.ClientVersions.settingsVersion >= Services.UpdateService.BuildVersions.settingsVersion) {
				Services.SettingsService.Load();
				OnDone();
			} else {
				OnBroke();
			}
		}

		private bool SettingsExists() {
			return Services.SettingsService.Content != null;
		}

		/// <summary>
		/// Server 8, client 6 and compatible gives 8; if incompatible, client 4 with build 5 gives
		/// 5; otherwise the client's version is kept.
		/// </summary>
		private int GetSettingsVersion() {
			if (Services.UpdateService.ServerVersions.settingsVersion > Services.UpdateService.ClientVersions.settingsVersion &&
			    Services.UpdateService.IsClientCompatibleWithServer()) {
				return Services.UpdateService.ServerVersions.settingsVersion;
			} else if (Services.UpdateService.ClientVersions.settingsVersion < Services.UpdateService.BuildVersions.settingsVersion) {
				return Services.UpdateService.BuildVersions.settingsVersion;
			}
			return Services.UpdateService.ClientVersions.settingsVersion;
		}
	}
}
