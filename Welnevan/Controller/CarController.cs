using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.HttpService;
using Welnevan.Model;

namespace Welnevan.Controller
{
    /// <summary>
    /// The MonoBehaviour of the game's scene, where Unity starts the game: it reads the launch
    /// parameters, creates the services, shows the splash that runs the boot, and ticks the services
    /// every frame.
    /// </summary>
    public class CarController : MonoBehaviour, ICarController
    {
        public const string ParametersAsset = "Parameters";
        public const string LaunchSource = "launcher";

        private CarServices carServices;

        public ICarServices Services
        {
            get { return carServices; }
        }

        public Parameters Parameters { get; private set; }

        public Config Config { get; private set; }

        private void Awake()
        {
            // Resources.Load returns null when the "Parameters" asset is missing, so reading its
            // text then throws.
            Parameters = JSON.Parse<Parameters>(Resources.Load<TextAsset>(ParametersAsset).text);
            Config = new Config { clientVersion = Application.version };
            // The player's id (analytics' custom id, the contests' player_id), which the platform's side keeps in the
            // prefs: the device's identifier from the first run on; a synchronized game state may bring another.
            if (!PlayerPrefs.HasKey(PlayerPrefsConfig.GA_ID))
            {
                PlayerPrefs.SetString(PlayerPrefsConfig.GA_ID, SystemInfo.deviceUniqueIdentifier);
            }
            // Created in Awake, so the services exist before Start shows the splash.
            carServices = new CarServices(this);
        }

        private void Start()
        {
            // PreInit comes before the first popup, the splash.
            Services.PopupService.PreInit();
            Services.PopupService.ShowSplash().Show();
        }

        private void Update()
        {
            carServices.Update(Time.deltaTime);
            // In Unity, Android's back button arrives as Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                carServices.BackPressed();
            }
        }

        private void OnApplicationPause(bool paused)
        {
            carServices.ApplicationPause(paused);
        }

        public string GetSource()
        {
            return LaunchSource;
        }

        public void Send(UnityWebRequest request, Action<string> onSuccess, Action<string> onError)
        {
            // The coroutine runs on this MonoBehaviour. If its object is disabled or destroyed,
            // neither callback is called.
            StartCoroutine(SendRequest(request, onSuccess, onError));
        }

        private IEnumerator SendRequest(UnityWebRequest request, Action<string> onSuccess, Action<string> onError)
        {
            yield return request.SendWebRequest();
            // On an HTTP error only the error text is passed on, not the response body.
            if (request.isNetworkError || request.isHttpError)
            {
                onError(request.error);
            }
            else
            {
                onSuccess(request.downloadHandler.text);
            }
        }
    }
}
