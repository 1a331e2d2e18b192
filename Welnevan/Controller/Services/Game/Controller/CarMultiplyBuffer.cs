/*
 * Scores successive car matches within one chain. Each match's base points, looked up by match
 * size, are scaled by a multiplier that steps up per match until the last entry; Reset starts the
 * chain over.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller {
    public class CarMultiplyBuffer: ICarMultiplyBuffer {
        readonly Dictionary<int, int> CountToPoints;
        readonly float[] Multiplier;

        public int Value { get; private set; }
        int result;

        public CarMultiplyBuffer(Dictionary<int, int> countToPoints, float[] multiplier) {
            CountToPoints = countToPoints;
            Multiplier = multiplier;
        }

        public int GetNext(int count) {
            // Example: with Multiplier {1, 1.5, 2} and 100 points for a 3-match, four calls give
            // 100, 150, 200, 200; count must be a key of CountToPoints.
            result = Mathf.RoundToInt(CountToPoints[count] * Multiplier[Value]);
            Value = Mathf.Min(Multiplier.Length - 1, Value + 1);
            return result;
        }

        public void Reset() {
            Value = 0;
        }
        
        public int GetLast()
        {
            return result;
        }
    }
}
