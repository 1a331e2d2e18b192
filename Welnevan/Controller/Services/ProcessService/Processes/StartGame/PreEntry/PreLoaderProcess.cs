/*
 * Warms the object pool before a level starts, so that listed prefabs already have enough pooled
 * instances. On its first Process call it builds a queue pairing each asset name with how many
 * instances are still missing, then takes that many objects from the pool service and returns them
 * all. Counts are fixed per asset: here, for each car, blocker, target and combo text in settings,
 * and in a static table for score prefabs. The animation factory is loaded once, when the queue is
 * built.
 */
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class PreLoaderProcess : IProcess
    {
        private readonly IApplicationServices Services;
        /// <summary>
        /// Filled by the static constructor. Because it is public and static, its contents at the
        /// moment the queue is built decide which score prefabs are warmed.
        /// </summary>
        public static Dictionary<string, int> ScorePrefabsToCount;
        /// <summary>
        /// Null until the first Process call. It holds only shortfalls, so an asset whose pool is
        /// already at or above its count adds no entry.
        /// </summary>
        private Queue<KeyValuePair<string, int>> loadingQueue;

        /// <summary>
        /// Holds the objects taken for one entry until all of them are out, then empties as they go
        /// back to the pool.
        /// </summary>
        private readonly Queue<GameObject> goQueue = new Queue<GameObject>();

        private bool completed;

        public PreLoaderProcess(IApplicationServices services)
        {
            Services = services;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            // The queue is built only once and is drained completely in this single call, so one
            // Process call completes the process.
            if (loadingQueue == null)
            {
                CreateLoadingQueue();
            }

            while (loadingQueue.Count > 0)
            {
                PreLoadAssets(loadingQueue.Dequeue());
            }

            completed = true;
        }

        private void CreateLoadingQueue()
        {
            loadingQueue = new Queue<KeyValuePair<string, int>>();

            AddToQueueIfShould("SparkleFX/SparkleFX.prefab", 20);
            AddToQueueIfShould("policeCar/policeCar.prefab", 1);
            AddToQueueIfShould("jokerRainbow/jokerRainbow.prefab", 1);
            AddToQueueIfShould("clown/clown.prefab", 1);
            foreach (Car data in Services.SettingsService.GetCars())
            {
                AddToQueueIfShould(data.Asset, 5);
            }

            foreach (Blocker data in Services.SettingsService.GetBlockers())
            {
                AddToQueueIfShould(data.Asset, 5);
            }

            foreach (Welnevan.Model.Game.Objects.Target data in Services.SettingsService.GetTargets())
            {
                AddToQueueIfShould(data.asset, 5);
            }

            foreach (ComboText data in Services.SettingsService.GetComboTexts())
            {
                AddToQueueIfShould(data.asset, 1);
            }

            // The loop runs i = 0, 1, 2 and formats i + 1, giving Blockade1 through Blockade3.
            for (int i = 0; i <= 2; i++)
            {
                AddToQueueIfShould(string.Format("Blockade/Blockade{0}.prefab", i + 1), 5);
            }
            AddToQueueIfShould("Helicopter/Helicopter.prefab",5);
            AddToQueueIfShould("SleepCloud/SleepCloud.prefab",5);
            
            AddToQueueIfShould("snow/Snow_End.prefab",5);
            AddToQueueIfShould("snow/Snow_Start.prefab",5);

            AddToQueueIfShould("JokerSplash/JokerSplash.prefab", 1);
            AddToQueueIfShould("BoosterCleanLine/CleanLineBoost_Signal.prefab", 1);
            AddToQueueIfShould("policeCar/Flame.prefab", 1);
            AddToQueueIfShould("RuleBaner", 1);
            AddToQueueIfShould("RushHours_Background", 1);
            AddToQueueIfShould("RushHours_Sparkle", 10);

            AddToQueueIfShould("DriveSmoke/DriveSmoke.prefab", 10);
            AddToQueueIfShould("EndOfSpaceBanner", 1);
            AddToQueueIfShould("FinishLevelBanner", 1);
            AddToQueueIfShould("clown/BubbleFX.prefab", 4);
            AddToQueueIfShould("BoomCar/Boom.prefab", 10);
            AddToQueueIfShould("policeCar/megaPoliceCar.prefab", 1);

            AddToQueueIfShould("tutorial/HelperHand.prefab", 1);
            AddToQueueIfShould("TutorialBlend", 1);
            AddToQueueIfShould("Target", 1);
            AddToQueueIfShould("CarTrailFxRed", 1);
            AddToQueueIfShould("CarTrailFxYellow", 1);
            AddToQueueIfShould("CarTrailFxGreen", 1);
            AddToQueueIfShould("CarTrailFxViolet", 1);
            AddToQueueIfShould("CarTrailFxBlue", 1);
            AddToQueueIfShould("CarTrailFxOrange", 1);
            AddToQueueIfShould("CarTrailFx", 1);
            AddToQueueIfShould("CarTrailFxPolice", 1);
            AddToQueueIfShould("CarTrailFxClown", 1);

            foreach (KeyValuePair<string, int> kvp in ScorePrefabsToCount)
                AddToQueueIfShould(kvp.Key, kvp.Value);
            
            Services.AnimationFactoryService.Load();
        }

        /// <summary>
        /// Example: SparkleFX wants 20; with 8 pooled the entry asks for 12 more, and with 20 or
        /// more pooled nothing is queued. Pool counts are read while the queue is built, before any
        /// loading.
        /// </summary>
        private void AddToQueueIfShould(string asset, int count)
        {
            int poolCount = Services.PoolService.PoolCount(asset);

            if (poolCount < count)
            {
                loadingQueue.Enqueue(new KeyValuePair<string, int>(asset, count - poolCount));
            }
        }

        private void PreLoadAssets(KeyValuePair<string, int> entry)
        {
            // All instances for an entry are taken before any is returned, so every GetObject call
            // runs while the earlier ones are still out of the pool.
            for (int i = 0; i < entry.Value; i++)
            {
                goQueue.Enqueue(Services.PoolService.GetObject(entry.Key, true));
            }

            while (goQueue.Count > 0)
            {
                Services.PoolService.SetObject(goQueue.Dequeue());
            }
        }

        static PreLoaderProcess()
        {
            Dictionary<string, int> dic = new Dictionary<string, int>();
            dic.Add("ScoreBlue", 3);
            dic.Add("ScoreGreen", 3);
            dic.Add("ScoreOrange", 3);
            dic.Add("ScoreRed", 3);
            dic.Add("ScoreSmog", 3);
            dic.Add("ScoreTarget", 3);
            dic.Add("ScoreViolet", 3);
            dic.Add("ScoreYellow", 3);
            dic.Add("ScoreRushHoursBlue", 2);
            dic.Add("ScoreRushHoursGreen", 2);
            dic.Add("ScoreRushHoursOrange", 2);
            dic.Add("ScoreRushHoursRed", 2);
            dic.Add("ScoreRushHoursViolet", 2);
            dic.Add("ScoreRushHoursYellow", 2);
            ScorePrefabsToCount = dic;
        }
    }
}
