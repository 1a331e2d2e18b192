using System.Collections.Generic;
using Welnevan.Controller.Services;

namespace Welnevan.Utils {
    public static class List {
        /// <summary>Fisher-Yates shuffle in place, driven by the seeded PicaRandom so a seed gives the same order every run.</summary>
        public static List<T> ShuffleFY<T>(this List<T> list, int seed) {
            PicaRandom random = new PicaRandom(seed);
            for (int i = list.Count - 1; i > 0; i--) {
                int j = random.next(i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
            return list;
        }

        public static T RandomElement<T>(this List<T> list) {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        public static bool NotContains<T>(this List<T> list, T item) {
            return !list.Contains(item);
        }
    }
}
