/*
 * What the game's services get from the scene's controller: the services, the launch parameters
 * and the build config, the launch source, and callback-based web requests.
 */
using System;
using UnityEngine.Networking;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.HttpService;

namespace Welnevan.Controller
{
    public interface ICarController
    {
        ICarServices Services { get; }
        Parameters Parameters { get; }
        Config Config { get; }
        string GetSource();
        void Send(UnityWebRequest request, Action<string> onSuccess, Action<string> onError);
    }
}
