// Stand-in for Unity's engine itself (the engine is not here): the control surface that the player program and the tests use to run frames and give input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static string resourcesPath;
        private static string persistentDataPath;

        // The number of frames run since the start (or the last Reset).
        public static int FrameCount
        {
            get { return Time.frameCount; }
        }

        // Where Resources.Load finds text assets (<path>.json, .txt or .bytes).
        public static string ResourcesPath
        {
            get { return resourcesPath ?? (resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources")); }
            set { resourcesPath = value; }
        }

        // What Application.persistentDataPath returns; PlayerPrefs are kept there.
        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                {
                    persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"));
                }
                Directory.CreateDirectory(persistentDataPath);
                return persistentDataPath;
            }
            set
            {
                persistentDataPath = value;
                PlayerPrefs.Unload();
            }
        }

        // The live root objects of the scene, in the order they were made.
        public static IEnumerable<GameObject> Roots
        {
            get
            {
                List<GameObject> result = new List<GameObject>();
                foreach (GameObject go in roots)
                {
                    if (!go.destroyed)
                    {
                        result.Add(go);
                    }
                }
                return result;
            }
        }

        // Forgets every object, behaviour, coroutine and request; time back to 0, input cleared, PlayerPrefs reloaded from the file.
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                MarkDestroyed(go);
            }
            roots.Clear();
            HasQuit = false;
            Lifecycle.Reset();
            HttpJob.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            Resources.Reset();
            AnimatorClips.Reset();
            Camera.Reset();
            Collider2D.Reset();
            PlayerPrefs.Unload();
            Facebook.Unity.FB.Reset();
            Random.InitState(Random.DefaultSeed);
        }

        // Runs one frame of 1/30 s game time: the answers to the web requests made before it (waited for, up to 10 s of real
        // time), input, Start, Update, Invoke, coroutines, animations, LateUpdate, Destroy.
        // Once the application has quit, no frame runs.
        public static void Frame()
        {
            if (HasQuit)
            {
                return;
            }
            HttpJob.AwaitPending();
            Time.BeginFrame();
            Input.BeginFrame();
            Lifecycle.RunFrame();
            if (Application.quitRequested)
            {
                Shutdown();
            }
        }

        // True once the application has quit: Application.Quit was called and the frame it was called in is over.
        public static bool HasQuit { get; private set; }

        // As Unity ends a player: OnApplicationQuit to every live behaviour, then the scene is unloaded (OnDisable, OnDestroy).
        private static void Shutdown()
        {
            foreach (GameObject go in Lifecycle.AllActive())
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && !b.destroyed && b.awoken)
                    {
                        Lifecycle.CallByName(b, "OnApplicationQuit", null);
                    }
                }
            }
            foreach (GameObject go in Roots)
            {
                Lifecycle.DestroyGameObject(go);
            }
            HasQuit = true;
        }

        // Presses (or holds) the screen at this position during the next frame; released on the frame after, unless called again.
        public static void Touch(Vector3 screenPosition)
        {
            Input.PressNext(screenPosition);
        }

        // Holds this key down during the next frame.
        public static void Key(KeyCode key)
        {
            Input.KeyNext(key);
        }

        // Sends OnApplicationPause(paused) to every live MonoBehaviour, as Unity does when the app goes to the background and back.
        public static void ApplicationPause(bool paused)
        {
            foreach (GameObject go in Lifecycle.AllActive())
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && !b.destroyed && b.awoken)
                    {
                        Lifecycle.CallByName(b, "OnApplicationPause", paused);
                    }
                }
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            Lifecycle.ScheduleDestroy(target, delay);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transformComponent.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }
    }
}
