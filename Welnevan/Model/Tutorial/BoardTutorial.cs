/*
 * Data holder for a board tutorial: its helper steps, predefined color values and tutorial type,
 * all freely settable.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Welnevan.Model.Tutorial
{
    public class BoardTutorial : IBoardTutorial
    {
        public List<ITutorialHelperStep> HelperSteps { get; set; }
        public Collection<int> PredefinedColors { get; set; }
        public TutorialType Type { get; set; }
    }
}
