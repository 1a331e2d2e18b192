/*
 * Returns escalating points for successive car runs in one chain, one step per call, capped at the
 * last table entry. Reset restarts the step count, while GetLast keeps the latest value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller {
    public class CarRunBuffer: ICarRunBuffer {
        readonly Dictionary<int, int> CountToPoints;
        int count;
        int result;

        public CarRunBuffer(Dictionary<int, int> countToPoints) {
            CountToPoints = countToPoints;
        }

        public int GetNext() {
            // Assumes the keys run 1..N; with {1:10, 2:20, 3:40}, calls yield 10, 20, 40, 40.
            count = Mathf.Min(CountToPoints.Count, count + 1);
            result = CountToPoints[count];
            return result;
        }

        public void Reset() {
            count = 0;
        }
        
        public int GetLast()
        {
            return result;
        }
    }
}
