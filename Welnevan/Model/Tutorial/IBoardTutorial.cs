/*
 * Board tutorial contract holding helper steps, predefined color integers and a tutorial type, of
 * which only the type is settable.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Welnevan.Model.Tutorial {
    public interface IBoardTutorial {
        List<ITutorialHelperStep> HelperSteps { get; }
        Collection<int> PredefinedColors { get; }
        TutorialType Type { get; set; }
    }
}
