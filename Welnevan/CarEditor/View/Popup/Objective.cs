namespace Welnevan.CarEditor.View.Popup
{
    /// <summary>An objective of the board offered in the objectives editor: the label shown beside its toggle.</summary>
    public class Objective
    {
        /// <summary>
        /// Taken from the target's Name in the settings.
        /// </summary>
        public string guiText;
    }
}
