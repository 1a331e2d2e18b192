// Stands in for the game's servers: the static host (Parameters.staticUrl) serving the content folder (Welnevan/Content).
//
// Content layout (paths relative to the content folder; the URL path after the static prefix names the same file):
//   versions.json, discounts.json, bundles/...        served as they are
//   settings/settings_<locale>_<testId>.json           the settings (levels and all) as readable JSON, one file per
//                                                      locale (e.g. "en") and A/B test id (e.g. 0)
// The game asks for settings/settings_<version>/settings_<locale>_<testId>.bin (GetSettingsRequest) and inflates the
// answer with zlib (HttpService: ByteExtension.Decompress); a .bin that is not a file in the folder is made from
// settings/settings_<locale>_<testId>.json, compressed with zlib on each request. The version in the URL is not looked
// at: the folder holds one version of the settings, the one versions.json names.
// The timed events are published relative to a date the server is given (the player: its data folder's first start):
// each "startTime" of the settings' JSON is an offset in ms from then (0: the event starts then), and the .bin carries
// clock() + offset. The clock gives that date: the player's, or the real time as the settings are served.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace Welnevan.GameServer
{
    internal sealed class StaticHost
    {
        private static readonly Regex SettingsBin = new Regex("^settings/settings_[^/]*/settings_(.+)_(-?[0-9]+)\\.bin$");
        private static readonly Regex StartTime = new Regex("(\"startTime\"\\s*:\\s*)(-?[0-9]+)");

        private readonly string root;
        private readonly Func<long> clock;

        public StaticHost(string contentPath, Func<long> clock)
        {
            root = Path.GetFullPath(contentPath ?? ".");
            this.clock = clock;
        }

        // The file at this path under the content folder, or null when there is none.
        public Reply Get(string relative)
        {
            string file = Resolve(relative);
            if (file != null && File.Exists(file))
            {
                return new Reply(200, File.ReadAllBytes(file), ContentType(file));
            }
            Match m = SettingsBin.Match(relative);
            if (m.Success)
            {
                string json = Resolve("settings/settings_" + m.Groups[1].Value + "_" + m.Groups[2].Value + ".json");
                if (json != null && File.Exists(json))
                {
                    long now = clock();
                    string dated = StartTime.Replace(File.ReadAllText(json), s => s.Groups[1].Value + (now + long.Parse(s.Groups[2].Value)));
                    return new Reply(200, Compress(Encoding.UTF8.GetBytes(dated)), "application/octet-stream");
                }
            }
            return null;
        }

        // zlib (RFC 1950: header, deflate, Adler-32), as Ionic's ZlibCodec.InitializeInflate(true) expects.
        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (ZLibStream z = new ZLibStream(output, CompressionLevel.Optimal, true))
                {
                    z.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        // The full path of a file under the folder, or null for a path that would leave it.
        private string Resolve(string relative)
        {
            if (string.IsNullOrEmpty(relative))
            {
                return null;
            }
            string full = Path.GetFullPath(Path.Combine(root, relative.TrimStart('/')));
            if (!full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            {
                return null;
            }
            return full;
        }

        private static string ContentType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".json":
                    return "application/json";
                case ".txt":
                    return "text/plain";
                case ".png":
                    return "image/png";
                case ".jpg":
                    return "image/jpeg";
                default:
                    return "application/octet-stream";
            }
        }
    }
}
