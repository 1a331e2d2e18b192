/*
 * Tutorial helper step whose public tiles and arrow fields are exposed through read-only
 * properties that return the stored values directly.
 */
using System.Collections.Generic;
using Welnevan.Controller.Utils;

namespace Welnevan.Model.Tutorial
{
    public class TutorialHelperStep : ITutorialHelperStep
    {
        public List<Point> tiles;
        public Point arrow;

        public List<Point> Tiles
        {
            get { return tiles; }
        }

        public Point Arrow
        {
            get { return arrow; }
        }
    }
}
