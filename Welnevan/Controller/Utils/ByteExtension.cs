/*
 * Adds a byte-array extension that inflates zlib-compressed data and decodes the result as UTF-8
 * text. Every call shares one static ZlibCodec, created on first use. After each call, the codec's
 * inner inflate state is reset through reflection so the next input starts fresh.
 */
using System.IO;
using System.Reflection;
using System.Text;
using Ionic.Zlib;

namespace Welnevan.Controller.Utils {
    public static class ByteExtension {
        public static ZlibCodec compressor = null;
        public static System.Reflection.MethodInfo resetMethod;
        public static object inflateManager;
        public static FlushType[] flushes = { FlushType.None, FlushType.Finish };

        public static string Decompress(this byte[] bytes, int outputSize = 1024) {
            // The output is gathered in a memory stream, because the inflated size is not known
            // ahead of time.
            using (MemoryStream ms = new MemoryStream()) {
                InitCompressorIfNull();

                compressor.InputBuffer = bytes;
                compressor.AvailableBytesIn = bytes.Length;
                compressor.NextIn = 0;

                // A single reusable buffer holds one chunk of output; each pass writes only the
                // bytes it filled.
                byte[] buffer = new byte[outputSize];
                compressor.OutputBuffer = buffer;

                // The None pass runs while input remains or the last pass filled the whole buffer.
                // The Finish pass runs until a pass yields nothing. For example, 3000 inflated
                // bytes with outputSize 1024 arrive as chunks of 1024, 1024 and 952.
                foreach (var flush in flushes) {
                    int bytesInflated;
                    do {
                        compressor.AvailableBytesOut = outputSize;
                        compressor.NextOut = 0;
                        compressor.Inflate(flush);
                        bytesInflated = outputSize - compressor.AvailableBytesOut;
                        if (bytesInflated > 0) {
                            ms.Write(buffer, 0, bytesInflated);
                        }
                    } while ((flush == FlushType.None && (compressor.AvailableBytesIn != 0 || compressor.AvailableBytesOut == 0)) ||
                             (flush == FlushType.Finish && bytesInflated != 0));
                }

                // The inner state object and its non-public Reset method are looked up once in
                // InitCompressorIfNull. Invoking Reset clears what this input left behind on the
                // shared codec.
                resetMethod.Invoke(inflateManager, null);

                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        private static void InitCompressorIfNull() {
            if (compressor == null) {
                compressor = new ZlibCodec();
                // Passing true makes the codec expect the zlib (RFC 1950) header rather than raw
                // deflate data.
                compressor.InitializeInflate(true);

                inflateManager = compressor.GetType()
                    .GetField("istate", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(compressor);
                resetMethod = inflateManager.GetType().GetMethod("Reset", BindingFlags.Instance | BindingFlags.NonPublic);
            }
        }
    }
}
