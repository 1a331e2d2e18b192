// Stand-in for the AWS Mobile SDK for Unity (Amazon.*): where its local files live.
using System;
using System.IO;
using System.Text;

namespace Amazon
{
    // The folder of the stand-in's files: the Cognito identity and sync datasets (cognito/<pool>/) and
    // the Firehose records (firehose/<stream>.log). In order: what a test set here, the environment
    // variable WELNEVAN_AWS_DATA_PATH, a folder "welnevan-aws" under the temp folder.
    public static class AwsStandIn
    {
        private static string dataPath;

        public static string DataPath
        {
            get
            {
                if (!string.IsNullOrEmpty(dataPath))
                {
                    return dataPath;
                }
                var fromEnvironment = Environment.GetEnvironmentVariable("WELNEVAN_AWS_DATA_PATH");
                return string.IsNullOrEmpty(fromEnvironment) ? Path.Combine(Path.GetTempPath(), "welnevan-aws") : fromEnvironment;
            }
            set { dataPath = value; }
        }

        internal static string Folder(params string[] parts)
        {
            var path = DataPath;
            foreach (var part in parts)
            {
                path = Path.Combine(path, SafeName(part));
            }
            Directory.CreateDirectory(path);
            return path;
        }

        internal static string SafeName(string name)
        {
            var sb = new StringBuilder();
            foreach (var c in name ?? "")
            {
                sb.Append(char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.' ? c : '_');
            }
            return sb.Length == 0 ? "_" : sb.ToString();
        }

        internal static void Log(string message)
        {
            UnityEngine.Debug.Log("[AWS stand-in] " + message);
        }
    }
}
