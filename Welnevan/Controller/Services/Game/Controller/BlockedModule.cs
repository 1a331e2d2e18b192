/*
 * Tracks which positions are blocked. BlockAll blocks everything until EnableAll clears it,
 * EnableOnly leaves exactly one position open, and an empty set means nothing is blocked.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class BlockedModule : IBlockedModule
    {
        private readonly HashSet<Utils.Point> Enabled = new HashSet<Utils.Point>();
        private bool allBlocked;

        public bool IsBlocked(Utils.Point position)
        {
            if (allBlocked)
                return true;

            if ( Enabled.Count == 0)
               return false;

            return !Enabled.Contains(position);
        }

        /// <summary>
        /// Does not reset allBlocked, so after BlockAll this has no visible effect until EnableAll
        /// runs.
        /// </summary>
        public void EnableOnly(Utils.Point arrow)
        {
            Enabled.Clear();
            Enabled.Add(arrow);
        }

        public void EnableAll()
        {
            Enabled.Clear();
            allBlocked = false;
        }

        public void BlockAll()
        {
            allBlocked = true;
        }
    }
}
