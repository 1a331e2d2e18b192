/*
 * Adds a string extension that UTF-8 encodes text and deflates it into zlib format at best
 * compression, using one shared static codec reset after each call. Also extracts the decimal
 * digits found in a string.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zlib;

namespace Welnevan.Controller.Utils {
    public static class StringExtension {
        public static ZlibCodec compressor = null;
        public static FlushType[] flushes = { FlushType.None, FlushType.Finish };

        public static byte[] Compress(this string textToCompress, int outputSize = 1024) {
            byte[] buffer = new byte[outputSize];
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(textToCompress);
            int inputSize = byteArray.Length;

            using (var ms = new MemoryStream()) {
                InitCodecIfNull();

                // Each call points the shared codec at its own input and output buffers. The codec
                // must be reset afterwards so the next call starts a new zlib stream.
                compressor.InputBuffer = byteArray;
                compressor.AvailableBytesIn = inputSize;
                compressor.NextIn = 0;
                compressor.OutputBuffer = buffer;

                // The None pass deflates while input remains or the buffer came back full. The
                // Finish pass keeps flushing until a pass writes nothing, which emits the trailing
                // data of the stream. A chunk is at most outputSize bytes, for example 1024.
                foreach (var flush in flushes) {
                    int bytesCompressed;
                    do {
                        compressor.AvailableBytesOut = outputSize;
                        compressor.NextOut = 0;
                        compressor.Deflate(flush);
                        bytesCompressed = outputSize - compressor.AvailableBytesOut;
                        if (bytesCompressed > 0) {
                            ms.Write(buffer, 0, bytesCompressed);
                        }
                    } while ((flush == FlushType.None && (compressor.AvailableBytesIn != 0 || compressor.AvailableBytesOut == 0)) ||
                             (flush == FlushType.Finish && bytesCompressed != 0));
                }

                compressor.ResetDeflate();

                ms.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Subtracting 48, the code of '0', maps the characters '0' to '9' onto 0 to 9; any other
        /// character falls outside that range and is skipped. For example, "a1b23" gives [1, 2, 3],
        /// and an empty string gives an empty list.
        /// </summary>
        public static List<int> ConvertStringToDigits(this string seed) {
            var result = new List<int>();
            for (var i = 0; i < seed.Length; ++i) {
                var digit = seed[i] - 48;
                if (digit >= 0 && digit <= 9)
                    result.Add(digit);
            }

            return result;
        }

        private static void InitCodecIfNull() {
            if (compressor == null) {
                compressor = new ZlibCodec();
                // Passing true writes the zlib (RFC 1950) header, matching the inflate side, which
                // expects that header.
                compressor.InitializeDeflate(CompressionLevel.BestCompression, true);
            }
        }
    }
}
