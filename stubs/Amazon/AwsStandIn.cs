// Stand-in for the AWS Mobile SDK for Unity (Amazon.*): where its local files live.
using System;
using System.IO;
using System.Text;

namespace Amazon
{
    // DataPath is the service's folder, shared by the devices: the Cognito logins' identities and each identity's
    // sync datasets (cognito/<pool>/). In order: what a test set here, the environment variable
    // WELNEVAN_AWS_DATA_PATH, a folder "welnevan-aws" under the temp folder. The device's own files (its identity,
    // its copy of the datasets, the Firehose records) are in "aws" of the player's data folder (DeviceFolder).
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
            return Under(DataPath, parts);
        }

        internal static string DeviceFolder(params string[] parts)
        {
            return Under(Path.Combine(UnityEngine.Application.persistentDataPath, "aws"), parts);
        }

        private static string Under(string path, string[] parts)
        {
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
