// Stand-in for Unity's UnityEngine.Animator and RuntimeAnimatorController (the engine is not here): keeps triggers and parameters; Play(state) plays the clip of that name and fires its events; there is no state machine.
using System.Collections.Generic;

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

    public class Animator : Behaviour, IFrameTicker
    {
        private HashSet<int> triggers = new HashSet<int>();
        private Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private Dictionary<int, float> floats = new Dictionary<int, float>();
        private Dictionary<int, int> ints = new Dictionary<int, int>();
        private ClipPlayer playing;

        public Animator()
        {
            speed = 1f;
        }

        public float speed { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public bool applyRootMotion { get; set; }

        // A stable hash (FNV-1a over the characters), the same in every run.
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
                return (int)hash;
            }
        }

        public void SetTrigger(int id)
        {
            triggers.Add(id);
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void ResetTrigger(int id)
        {
            triggers.Remove(id);
        }

        public void ResetTrigger(string name)
        {
            ResetTrigger(StringToHash(name));
        }

        public void SetBool(int id, bool value)
        {
            bools[id] = value;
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

        // Plays the controller's clip of that name; on an object made from a prefab a missing clip is made.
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
            if (clip != null)
            {
                playing = new ClipPlayer(clip);
                playing.time = normalizedTime > 0f ? normalizedTime * clip.length : 0f;
            }
        }

        public void Rebind()
        {
            triggers.Clear();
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
            }
            Lifecycle.AddTicker(this);
        }

        internal override void OnCloned()
        {
            triggers = new HashSet<int>(triggers);
            bools = new Dictionary<int, bool>(bools);
            floats = new Dictionary<int, float>(floats);
            ints = new Dictionary<int, int>(ints);
            playing = null;
        }
    }
}
