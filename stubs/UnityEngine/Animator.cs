// Stand-in for Unity's UnityEngine.Animator and RuntimeAnimatorController (the engine is not here): keeps parameters;
// a trigger, a bool set true or Play(state) plays the clips that Welnevan/Resources/Animations.json gives that trigger or state,
// and the clips given "" play when the object becomes active; then the clips' events fire. There is no state machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal List<AnimationClip> clips = new List<AnimationClip>();

        public RuntimeAnimatorController()
        {
            name = "";
        }

        public AnimationClip[] animationClips
        {
            get { return clips.ToArray(); }
        }

        internal AnimationClip Find(string clipName)
        {
            foreach (AnimationClip c in clips)
            {
                if (c.name == clipName)
                {
                    return c;
                }
            }
            return null;
        }
    }

    // The clips of the game's animator controllers, one shared clip per name for the run, each with the trigger or state
    // that plays it ("": played when its object becomes active), from Animations.json in Engine.ResourcesPath; the clips
    // named in AnimationLoops.json there loop (the clip asset's "Loop Time"). A state that shows or hides children of the
    // animator's object is given as "trigger: +Path -Path" (the children it holds; those the object has are set at once).
    internal static class AnimatorClips
    {
        private static Dictionary<string, string> playedBy;
        private static List<AnimationClip> clips;

        internal static List<AnimationClip> All
        {
            get
            {
                Load();
                return clips;
            }
        }

        internal static bool IsPlayedBy(AnimationClip clip, string trigger)
        {
            Load();
            string by;
            return playedBy.TryGetValue(clip.name, out by) && by.Split(':')[0] == trigger;
        }

        // Shows and hides the children that the clip's state gives, where the object has them; false for a plain clip.
        internal static bool SetChildren(AnimationClip clip, GameObject owner)
        {
            Load();
            string by;
            string[] parts = playedBy.TryGetValue(clip.name, out by) ? by.Split(':') : new string[0];
            if (parts.Length < 2)
            {
                return false;
            }
            foreach (string path in parts[1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                Transform child = owner.transform.FindExisting(path.Substring(1));
                if (child != null)
                {
                    child.gameObject.SetActive(path[0] == '+');
                }
            }
            return true;
        }

        private static void Load()
        {
            if (clips != null)
            {
                return;
            }
            string file = Path.Combine(Engine.ResourcesPath, "Animations.json");
            playedBy = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                : new Dictionary<string, string>();
            string loopsFile = Path.Combine(Engine.ResourcesPath, "AnimationLoops.json");
            List<string> loops = File.Exists(loopsFile)
                ? JsonSerializer.Deserialize<List<string>>(File.ReadAllText(loopsFile))
                : new List<string>();
            clips = new List<AnimationClip>();
            foreach (string name in playedBy.Keys)
            {
                AnimationClip clip = new AnimationClip();
                clip.name = name;
                clip.isLooping = loops.Contains(name);
                clips.Add(clip);
            }
        }

        internal static void Reset()
        {
            playedBy = null;
            clips = null;
        }
    }

    public class Animator : Behaviour, IFrameTicker
    {
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        private Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private Dictionary<int, float> floats = new Dictionary<int, float>();
        private Dictionary<int, int> ints = new Dictionary<int, int>();
        private ClipPlayer playing;
        private bool wasActive;

        public Animator()
        {
            speed = 1f;
        }

        public float speed { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public bool applyRootMotion { get; set; }

        // A stable hash (FNV-1a over the characters), the same in every run; the name is remembered for SetTrigger(int).
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                if (name != null)
                {
                    foreach (char c in name)
                    {
                        hash = (hash ^ c) * 16777619;
                    }
                }
                names[(int)hash] = name ?? "";
                return (int)hash;
            }
        }

        // Plays the trigger's clips; as in Unity, an animator whose object is inactive takes no trigger meanwhile and
        // starts anew at its entry state when the object becomes active (keepAnimatorStateOnDisable is false).
        public void SetTrigger(int id)
        {
            Refresh();
            if (wasActive)
            {
                string name;
                if (names.TryGetValue(id, out name))
                {
                    PlayClips(name, null, false, 0f);
                }
            }
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        // A trigger is taken at once (or dropped): none is left set.
        public void ResetTrigger(int id)
        {
        }

        public void ResetTrigger(string name)
        {
            ResetTrigger(StringToHash(name));
        }

        public void SetBool(int id, bool value)
        {
            bools[id] = value;
            if (value)
            {
                SetTrigger(id);
            }
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public bool GetBool(int id)
        {
            bool value;
            return bools.TryGetValue(id, out value) && value;
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }

        public void SetFloat(int id, float value)
        {
            floats[id] = value;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public float GetFloat(int id)
        {
            float value;
            return floats.TryGetValue(id, out value) ? value : 0f;
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public void SetInteger(int id, int value)
        {
            ints[id] = value;
        }

        public void SetInteger(string name, int value)
        {
            SetInteger(StringToHash(name), value);
        }

        public int GetInteger(int id)
        {
            int value;
            return ints.TryGetValue(id, out value) ? value : 0;
        }

        public int GetInteger(string name)
        {
            return GetInteger(StringToHash(name));
        }

        // Plays the clips of that state and the controller's clip of that name; on an object made from a prefab a missing clip is made.
        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (runtimeAnimatorController == null && owner != null && owner.fromPrefab)
            {
                runtimeAnimatorController = new RuntimeAnimatorController();
            }
            if (runtimeAnimatorController == null || stateName == null)
            {
                return;
            }
            string clipName = stateName;
            int dot = clipName.LastIndexOf('.');
            if (dot >= 0)
            {
                clipName = clipName.Substring(dot + 1);
            }
            AnimationClip clip = runtimeAnimatorController.Find(clipName);
            if (clip == null && owner != null && owner.fromPrefab)
            {
                clip = new AnimationClip();
                clip.name = clipName;
                runtimeAnimatorController.clips.Add(clip);
            }
            PlayClips(clipName, clip, false, normalizedTime);
        }

        // Plays the controller's clips that Animations.json gives this trigger or state (and the named clip); nothing if none.
        private void PlayClips(string trigger, AnimationClip named, bool heldOnly, float normalizedTime)
        {
            if (runtimeAnimatorController == null)
            {
                return;
            }
            List<AnimationClip> found = new List<AnimationClip>();
            foreach (AnimationClip c in runtimeAnimatorController.clips)
            {
                if ((c == named || AnimatorClips.IsPlayedBy(c, trigger)) && !AnimatorClips.SetChildren(c, owner))
                {
                    found.Add(c);
                }
            }
            if (found.Count > 0)
            {
                playing = new ClipPlayer(found.ToArray(), heldOnly);
                playing.time = normalizedTime > 0f ? normalizedTime * playing.clip.length : 0f;
            }
            else if (playing != null && playing.Looping && trigger != "")
            {
                // A looping state plays until a trigger leads out of it (there is no state machine: any trigger does).
                playing.stopped = true;
                playing = null;
            }
        }

        // When its object becomes active, Unity starts the animator at its entry state.
        internal void Refresh()
        {
            bool active = !destroyed && owner != null && owner.activeInHierarchy;
            if (active && !wasActive)
            {
                wasActive = true;
                PlayClips("", null, true, 0f);
            }
            wasActive = active;
        }

        public void Rebind()
        {
            bools.Clear();
            floats.Clear();
            ints.Clear();
            playing = null;
        }

        public void Update(float deltaTime)
        {
            Advance(deltaTime);
        }

        bool IFrameTicker.Tick(float deltaTime)
        {
            if (destroyed)
            {
                return false;
            }
            if (enabled && owner != null && owner.activeInHierarchy)
            {
                Advance(deltaTime);
            }
            return true;
        }

        private void Advance(float deltaTime)
        {
            if (playing == null)
            {
                return;
            }
            ClipPlayer current = playing;
            if (!current.Advance(deltaTime * speed, owner) && playing == current)
            {
                playing = null;
            }
        }

        internal override void OnAttached()
        {
            if (runtimeAnimatorController == null && owner != null && owner.fromPrefab)
            {
                runtimeAnimatorController = new RuntimeAnimatorController();
                runtimeAnimatorController.name = owner.name;
                runtimeAnimatorController.clips.AddRange(AnimatorClips.All);
            }
            Lifecycle.AddTicker(this);
            Refresh();
        }

        internal override void OnCloned()
        {
            bools = new Dictionary<int, bool>(bools);
            floats = new Dictionary<int, float>(floats);
            ints = new Dictionary<int, int>(ints);
            playing = null;
            wasActive = false;
        }
    }
}
