/*
 * Tutorial helper step contract: a list of tile points and one arrow point.
 */
using System.Collections.Generic;
using Welnevan.Controller.Utils;

namespace Welnevan.Model.Tutorial {
    public interface ITutorialHelperStep {
        List<Point> Tiles { get; }
        Point Arrow { get; }
    }
}
