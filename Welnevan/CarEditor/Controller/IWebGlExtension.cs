namespace Welnevan.CarEditor.Controller
{
    /// <summary>The page around the WebGL editor: shows a text to copy and asks the user for a text.</summary>
    public interface IWebGlExtension
    {
        /// <summary>Shows the text (e.g. a seed) so that the user can copy it.</summary>
        void ShowPopup(string text);

        /// <summary>Asks the user for a text; the answer comes back to the controller's method of the given name.</summary>
        void ShowAskForSeedPrompt(string infoText, string callbackMethod);
    }
}
