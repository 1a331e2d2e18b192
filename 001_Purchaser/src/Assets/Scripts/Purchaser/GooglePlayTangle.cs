/*
 * Keeps an encoded byte blob with an index table and an integer key, and rebuilds the usable bytes
 * by passing all three to a static helper whenever Data is called.
 */
using System;

namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        /// <summary>
        /// These bytes are only meaningful after going through Data.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("o9cqsTM7NHfXAlnWw5pXpd1toThYPr3xbrxjauoUgTepVEtoLr2bu2bWIHJcT/T8rLVL6X2uengwAXxJGGqEFzSf9g844Z5K1eWb7xb7HoTik9CvNed4uxV9wavFJ+7orJcXKxzWUwnVqKZI5MdxpRYzzxcPqrOlDo2DjLwOjYaODo2NjCliJuXBa1W4yVsxcJwkxbf/xNbGaXL7HDBfA1op9MskecUYDI3BJZ2pT5ObKqz1XIaXf+jqY+zpw/Tfw1hmHKKriHlOdEZLWZJd6idhP+PBIXUgbULSF82wmo+ErKXJFDWDxayKjiglVAFWvA6NrryBioWmCsQKe4GNjY2JjI/FI0MDKP9Lh2MNWuLsUXR9LMZWK4ekI4tdam4T+46PjYyN");
        private static int[] order = new int[] { 10,11,6,5,8,9,11,12,9,9,13,11,13,13,14 };
        private static int key = 140;

        public static byte[] Data() {
            // The helper runs again on every call, because this class does not store its result.
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
