// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK.Setup), an analytics service that is not here: its settings, kept and not used.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK.Setup
{
    /// <summary>
    /// Keys sit in private lists by platform index; AddPlatform appends blank keys, and updating
    /// past the end pads with blanks before storing.
    /// </summary>
    public class Settings
    {
        public List<RuntimePlatform> Platforms = new List<RuntimePlatform>();

        public List<string> Build = new List<string>();

        public bool SendExampleGameDataToMyGame;

        private readonly List<string> gameKeys = new List<string>();

        private readonly List<string> secretKeys = new List<string>();

        public void AddPlatform(RuntimePlatform platform)
        {
            Platforms.Add(platform);
            gameKeys.Add("");
            secretKeys.Add("");
        }

        public void UpdateGameKey(int index, string gameKey)
        {
            Set(gameKeys, index, gameKey);
        }

        public void UpdateSecretKey(int index, string secretKey)
        {
            Set(secretKeys, index, secretKey);
        }

        public void SetKeys(string gameKey, string secretKey)
        {
            Set(gameKeys, 0, gameKey);
            Set(secretKeys, 0, secretKey);
        }

        private static void Set(List<string> list, int index, string value)
        {
            while (list.Count <= index)
            {
                list.Add("");
            }
            list[index] = value;
        }
    }
}
