using UnityEngine;

namespace Welnevan.CarEditor.View
{
    /// <summary>A board's button in the level chooser: its label, its object and the board id, for the search.</summary>
    public class LevelChooserElement
    {
        public readonly string label;
        public readonly GameObject go;
        /// <summary>
        /// Held as text so the search can match it like the label.
        /// </summary>
        public readonly string id;

        public LevelChooserElement(string label, GameObject go, string id)
        {
            this.label = label;
            this.go = go;
            this.id = id;
        }
    }
}
