/*
 * Runs two ordered sets of boolean callbacks keyed by EntranceOrder: startup callbacks and map
 * callbacks. OnMap runs the startup set on the first call that finds it non-empty and then clears
 * it, so later calls run the map set. Within a set, callbacks run in ascending order, and the run
 * stops at the first one that returns true.
 */
using System;
using System.Collections.Generic;
namespace Welnevan.Controller.Services.EntranceService
{
    public class EntranceService : IEntranceService
    {
        public void RegisterStartup(Func<bool> func, EntranceOrder order)
        {
            // SortedList.Add throws if a callback is already registered under the same order, so
            // unregister first to replace one; Remove on an absent order just returns false.
            StartupList.Add((int)order, func);
        }

        public void UnregisterStartup(EntranceOrder order)
        {
            StartupList.Remove((int)order);
        }

        public void RegisterMap(Func<bool> func, EntranceOrder order)
        {
            MapList.Add((int)order, func);
        }

        public void UnregisterMap(EntranceOrder order)
        {
            MapList.Remove((int)order);
        }        

        public bool OnMap()
        {
            if (StartupList.Count > 0)
            {
                //startupe list operates only one time on startup.
                //then startuplist will be emptied.
                var result = CallList(StartupList);
                // Cleared whatever the result, so startup callbacks never run twice unless they
                // are registered again.
                StartupList.Clear();
                return result;
            }
            return CallList(MapList);
        }

        private bool CallList(SortedList<int, Func<bool>> list)
        {
            // Values come out in ascending key order, so lower orders run first; an empty set
            // returns false.
            for (int i = 0; i < list.Values.Count; i++)
            {
                if (list.Values[i]())
                {
                    return true;
                }
            }
            return false;
        }

        private readonly SortedList<int, Func<bool>> StartupList = new SortedList<int, Func<bool>>();

        private readonly SortedList<int, Func<bool>> MapList = new SortedList<int, Func<bool>>();
    }
}
