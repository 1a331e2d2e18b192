using System;
using UnityEngine.Networking;
using Welnevan.CarEditor.Services;
using Welnevan.Controller.Services.HttpService;

namespace Welnevan.CarEditor.Controller
{
    /// <summary>
    /// The level editor's start (the editor's MonoBehaviour): holds the editor's services, its launch configuration
    /// and the bridge to the page the WebGL editor runs in.
    /// </summary>
    public interface IEditorController
    {
        IEditorServices Services { get; }
        ParametersBase Parameters { get; }
        IWebGlExtension WebGlExtension { get; }

        /// <summary>Called with the value the user gave to the last prompt (see <see cref="IWebGlExtension.ShowAskForSeedPrompt"/>).</summary>
        Action<string> SeedChanged { get; set; }

        /// <summary>
        /// Sends the given request. onSuccess gets the body text; onError gets the error text of a
        /// network or HTTP failure.
        /// </summary>
        void Send(UnityWebRequest request, Action<string> onSuccess, Action<string> onError);
    }
}
