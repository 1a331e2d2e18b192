/*
 * Tracks a quantity and an unlocked flag per boost type. Every method first maps the type through
 * BoostUtils.AbsoluteBoost, so all types that map to the same value share one entry. Missing
 * entries read as 0 and locked. SetBoostCount and Unlock create an entry on demand.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Player
{
    public class Boosts
    {
        /// <summary>
        /// None of this class's methods read or write this dictionary.
        /// </summary>
        public Dictionary<BoostType, int> boostTypeToQuantity = new Dictionary<BoostType, int>();

        public readonly Dictionary<BoostType, PlayerBoost> boosts = new Dictionary<BoostType, PlayerBoost>();
        
        public Dictionary<BoostType, PlayerBoost> GetBoosts()
        {
            // Returns the live dictionary, so a caller's changes alter this object's state.
            return boosts;
        }

        
        public void SetBoostCount(BoostType type, int value)
        {
            type = BoostUtils.AbsoluteBoost(type);
            CreateBoostIfNotExist(BoostUtils.AbsoluteBoost(type));
            boosts[type].Quantity = value;
        }
        
        public void Unlock(BoostType type)
        {
            type = BoostUtils.AbsoluteBoost(type);
            CreateBoostIfNotExist(type);
            boosts[type].Unlocked = true;
        }

        private void CreateBoostIfNotExist(BoostType type)
        {
            if (!boosts.ContainsKey(type))
            {
                // A new PlayerBoost starts locked with a quantity of 0, matching what the getters
                // report for a missing entry.
                boosts.Add(type, new PlayerBoost());
            }
        }

        public int GetBoostCount(BoostType type)
        {
            type = BoostUtils.AbsoluteBoost(type);
            PlayerBoost value = null;
            // TryGetValue leaves value null when the type has no entry, which the null check below
            // handles.
            boosts.TryGetValue(type, out value);
            if (value == null)
            {
                return 0;
            }

            return value.Quantity;
        }
        
        public bool IsUnlocked(BoostType type)
        {
            type = BoostUtils.AbsoluteBoost(type);
            PlayerBoost value = null;
            boosts.TryGetValue(type, out value);
            if (value == null)
            {
                return false;
            }

            return value.Unlocked;
        }
    }
}
