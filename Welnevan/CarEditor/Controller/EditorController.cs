using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Welnevan.CarEditor.Services;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.HttpService;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Controller.Services.TranslationServices;
using Welnevan.Controller.Services.UpdateService.Promises;
using Welnevan.Controller.Utils;
using Welnevan.View;

namespace Welnevan.CarEditor.Controller
{
    /// <summary>
    /// The MonoBehaviour of the level editor's scene, where Unity starts the editor: it reads the launch parameters
    /// (the same ones as the game), creates the editor's services, downloads the settings as the game does (versions,
    /// then the settings of that version), takes the crud from its Resources and shows the level chooser; it ticks the services every frame.
    /// </summary>
    public class EditorController : MonoBehaviour, IEditorController
    {
        /// <summary>
        /// Passed as the first argument of the settings request in OnVersionsLoaded.
        /// </summary>
        public const int SettingsTest = -1;

        private EditorServices editorServices;
        private Parameters parameters;

        public IEditorServices Services
        {
            get { return editorServices; }
        }

        public ParametersBase Parameters
        {
            get { return parameters; }
        }

        public IWebGlExtension WebGlExtension { get; private set; }

        public Action<string> SeedChanged { get; set; }

        private void Awake()
        {
            // Same parameters asset as the game. Awake fills parameters and services before Start
            // reads them in LoadSettings.
            parameters = JSON.Parse<Parameters>(Resources.Load<TextAsset>(CarController.ParametersAsset).text);
            // The object's name is taken once, here. A prompt's answer is sent back by SendMessage
            // to that name.
            WebGlExtension = new WebGlExtension(gameObject.name);
            editorServices = new EditorServices(this);
        }

        private void Start()
        {
            // Runs after every Awake, so the services exist before the first request is sent.
            LoadSettings();
        }

        private void Update()
        {
            // The services get the frame's delta time on every frame.
            editorServices.Update(Time.deltaTime);
        }

        /// <summary>The page's answer to the prompt (see <see cref="IWebGlExtension.ShowAskForSeedPrompt"/>).</summary>
        public void OnValuePasted(string value)
        {
            // With no listener set, the pasted value is dropped.
            if (SeedChanged != null)
            {
                SeedChanged(value);
            }
        }

        public void Send(UnityWebRequest request, Action<string> onSuccess, Action<string> onError)
        {
            // The coroutine belongs to this MonoBehaviour. If its object is deactivated or
            // destroyed before the answer, neither callback runs.
            StartCoroutine(SendRequest(request, onSuccess, onError));
        }

        private IEnumerator SendRequest(UnityWebRequest request, Action<string> onSuccess, Action<string> onError)
        {
            yield return request.SendWebRequest();
            // Network and HTTP failures both go to onError with request.error only; the response
            // body is not passed on.
            if (request.isNetworkError || request.isHttpError)
            {
                onError(request.error);
            }
            else
            {
                onSuccess(request.downloadHandler.text);
            }
        }

        private void LoadSettings()
        {
            var versions = new GetVersionsRequest();
            versions.SuccessCallback = (Action<GetVersionsRequest>)OnVersionsLoaded;
            editorServices.WwwService.SendGetRequest(versions.CreatePath(parameters), response => versions.OnSuccess(response.text), OnLoadFailed);
        }

        private void OnVersionsLoaded(GetVersionsRequest versions)
        {
            // Settings of the version named by the versions answer, always in English.
            var settings = new GetSettingsRequest(SettingsTest, Languages.GetLanguageCode(SystemLanguage.English), versions.Versions.settingsVersion);
            settings.SuccessCallback = (Action<GetSettingsRequest>)OnSettingsLoaded;
            editorServices.WwwService.SendGetRequest(settings.CreatePath(parameters),
                response => settings.OnSuccess(parameters.compression ? response.bytes.Decompress(1024) : response.text), OnLoadFailed);
        }

        private void OnSettingsLoaded(GetSettingsRequest settings)
        {
            // The order is settings, then the crud reference, then the view. The view is
            // initialised only when both are in place.
            Services.SettingsService.Replace(settings.Settings);
            // The editor holds the crud (the board's sprites and prefabs) in its Resources: no bundle is downloaded.
            Services.SpriteFactoryService.CrudReference =
                Services.PrefabFactoryService.Load(DownloadCrudBundlePromise.CrudGameObjectName).GetComponent<CrudReference>();
            Services.ViewService.Init();
            Services.ViewService.ShowLevelChooser().Show();
        }

        private void OnLoadFailed(RequestResponse response)
        {
            // Only logged. The level chooser is shown only from OnSettingsLoaded, so after a
            // failure it never appears.
            Debug.LogError("The editor could not load the settings: " + response.code + " " + response.error);
        }
    }
}
