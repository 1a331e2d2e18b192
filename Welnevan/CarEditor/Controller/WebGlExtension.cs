using UnityEngine;

namespace Welnevan.CarEditor.Controller
{
    /// <summary>
    /// The page around the editor, as far as the player has one: its log. A text to copy (a seed) is written to the
    /// log; a prompt writes its question there, and the answer comes back, as the page would send it, by
    /// SendMessage to the controller's method of the given name on the controller's object.
    /// </summary>
    public class WebGlExtension : IWebGlExtension
    {
        /// <summary>
        /// The name of the controller's GameObject, the target that a prompt's answer is sent to.
        /// </summary>
        private readonly string controllerObject;

        public WebGlExtension(string controllerObject)
        {
            this.controllerObject = controllerObject;
        }

        public void ShowPopup(string text)
        {
            Debug.Log("Editor popup: " + text);
        }

        public void ShowAskForSeedPrompt(string infoText, string callbackMethod)
        {
            // Only the question is logged here. This method sends no answer, so SeedChanged fires
            // only when OnValuePasted is called.
            Debug.Log("Editor prompt: " + infoText + " (the answer goes to " + controllerObject + "." + callbackMethod + ")");
        }
    }
}
