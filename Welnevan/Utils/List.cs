using System.Collections.Generic;
using Welnevan.Controller.Services;

namespace Welnevan.Utils {
    public static class List {
        /// <summary>Fisher-Yates shuffle in place, driven by the seeded PicaRandom so a seed gives the same order every run.</summary>
        public static List<T> ShuffleFY<T>(this List<T> list, int seed) {
            PicaRandom random = new PicaRandom(seed);
            for (int i = list.Count - 1; i > 0; i--) {
                // j is drawn from the first i + 1 places, so it may equal i and leave the item
                // where it is.
                int j = random.next(i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
            // The same list is returned, now shuffled, for chaining.
            return list;
        }

        public static T RandomElement<T>(this List<T> list) {
            // Unseeded Unity random. An empty list throws: Range(0, 0) returns 0, and list[0] is
            // out of range.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static bool NotContains<T>(this List<T> list, T item) {
            return !list.Contains(item);
        }

        /// <summary>The index of the element nearest to value (the first of equals); -1 for an empty list.</summary>
        public static int ClosestIndex(List<double> list, double value) {
            int index = -1;
            double best = double.MaxValue;
            for (int i = 0; i < list.Count; i++) {
                double distance = System.Math.Abs(list[i] - value);
                // Strict < keeps the first of equal distances, e.g. [1, 5] with 3 gives index 0.
                if (distance < best) {
                    best = distance;
                    index = i;
                }
            }
            return index;
        }

        /// <summary>The index of the element nearest to value (the first of equals); -1 for an empty list.</summary>
        public static int ClosestIndex(List<int> list, int value) {
            int index = -1;
            int best = int.MaxValue;
            for (int i = 0; i < list.Count; i++) {
                int distance = System.Math.Abs(list[i] - value);
                if (distance < best) {
                    best = distance;
                    index = i;
                }
            }
            return index;
        }

        /// <summary>The index of an element greater than value, drawn at random among all such; -1 when none is greater.</summary>
        public static int NextGreaterRandomIndex(List<int> list, int value) {
            List<int> greater = new List<int>();
            for (int i = 0; i < list.Count; i++) {
                if (list[i] > value) {
                    greater.Add(i);
                }
            }
            // Returns an index into list, not a value, drawn with Unity's unseeded random.
            return greater.Count == 0 ? -1 : greater.RandomElement();
        }
    }
}
