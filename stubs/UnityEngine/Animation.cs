// Stand-in for Unity's UnityEngine.Animation, AnimationClip, AnimationEvent (the engine is not here): a clip plays for its length in game time (0.5 s unless set), then its events are called by name on the object's components; a looping clip then starts again.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public AnimationEvent()
        {
            functionName = "";
            stringParameter = "";
        }

        public string functionName { get; set; }

        public float time { get; set; }

        public string stringParameter { get; set; }

        public float floatParameter { get; set; }

        public int intParameter { get; set; }

        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        internal const float DefaultLength = 0.5f;

        private List<AnimationEvent> eventList = new List<AnimationEvent>();
        private float lengthValue = DefaultLength;

        public AnimationClip()
        {
            name = "";
            frameRate = 30f;
        }

        // Unity's length is read-only; here a test may set it (default 0.5 s).
        public float length
        {
            get { return lengthValue; }
            set { lengthValue = value; }
        }

        public float frameRate { get; set; }

        public bool legacy { get; set; }

        // Unity's isLooping is read-only, set by the clip asset's "Loop Time"; here the clips are made from Resources data.
        public bool isLooping { get; set; }

        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
            set { eventList = new List<AnimationEvent>(value ?? new AnimationEvent[0]); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt != null)
            {
                eventList.Add(evt);
                eventList.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        internal override void OnCloned()
        {
            eventList = new List<AnimationEvent>(eventList);
        }
    }

    // Clips playing on a GameObject: fires their events as game time passes them. When several play at once (the stand-in's
    // controller lists every clip, so a trigger may name several), an event name fires once; heldOnly plays only the clips a
    // behaviour of the object holds in a field (its own clips, as its prefab's controller would list only them).
    internal sealed class ClipPlayer
    {
        internal AnimationClip clip;
        internal float time;
        // Set when the animator leaves a looping state while its events are firing: the loop does not start again.
        internal bool stopped;
        private readonly AnimationClip[] clips;
        private readonly bool heldOnly;
        private readonly HashSet<string> fired = new HashSet<string>();
        private float firedUpTo = -1f;

        internal ClipPlayer(AnimationClip clip) : this(new[] { clip }, false)
        {
        }

        internal ClipPlayer(AnimationClip[] clips, bool heldOnly)
        {
            this.clips = clips;
            this.heldOnly = heldOnly;
            clip = clips[0];
        }

        // Advances; returns false when the clips have ended.
        internal bool Advance(float deltaTime, GameObject target)
        {
            time += deltaTime;
            float length = 0f;
            foreach (AnimationClip c in clips)
            {
                length = Math.Max(length, c.length);
            }
            bool ended = time >= length;
            if (ended && Looping && length > 0f)
            {
                // A looping clip fires its events up to its end, then starts again: the events fire again each cycle.
                FireDue(length, target);
                if (stopped)
                {
                    return false;
                }
                time -= length;
                firedUpTo = -1f;
                fired.Clear();
                FireDue(time, target);
                return true;
            }
            FireDue(ended ? Math.Max(time, length) : time, target);
            return !ended;
        }

        // The clips loop when every one of them does (a state's clips; the stand-in has no blend of states).
        internal bool Looping
        {
            get
            {
                foreach (AnimationClip c in clips)
                {
                    if (!c.isLooping)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        private void FireDue(float upTo, GameObject target)
        {
            List<AnimationEvent> due = new List<AnimationEvent>();
            foreach (AnimationClip c in clips)
            {
                foreach (AnimationEvent e in c.events)
                {
                    if (e.time > firedUpTo && e.time <= upTo + 1e-5f && (!heldOnly || Held(target, c))
                        && (clips.Length == 1 || fired.Add(e.functionName)))
                    {
                        due.Add(e);
                    }
                }
            }
            firedUpTo = upTo + 1e-5f;
            foreach (AnimationEvent e in due)
            {
                Fire(target, e);
            }
        }

        private static bool Held(GameObject target, AnimationClip clip)
        {
            foreach (Component c in target.components)
            {
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.FieldType == typeof(AnimationClip) && f.GetValue(c) == clip)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        internal static void Fire(GameObject target, AnimationEvent e)
        {
            if (target == null || target.destroyed)
            {
                return;
            }
            foreach (Component c in target.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed)
                {
                    continue;
                }
                MethodInfo method = Lifecycle.FindMethod(b.GetType(), e.functionName, 0);
                object[] args = null;
                if (method == null)
                {
                    method = Lifecycle.FindMethod(b.GetType(), e.functionName, 1);
                    if (method == null)
                    {
                        continue;
                    }
                    Type p = method.GetParameters()[0].ParameterType;
                    object arg = p == typeof(AnimationEvent) ? e
                        : p == typeof(string) ? e.stringParameter
                        : p == typeof(float) ? e.floatParameter
                        : p == typeof(int) ? e.intParameter
                        : (object)e.objectReferenceParameter;
                    args = new object[] { arg };
                }
                try
                {
                    method.Invoke(b, args);
                }
                catch (TargetInvocationException ex)
                {
                    Debug.LogException(ex.InnerException ?? ex);
                }
            }
        }
    }

    public sealed class Animation : Behaviour, IFrameTicker
    {
        private Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        private ClipPlayer playing;

        public Animation()
        {
            playAutomatically = true;
        }

        public AnimationClip clip { get; set; }

        public bool playAutomatically { get; set; }

        public bool isPlaying
        {
            get { return playing != null; }
        }

        public int GetClipCount()
        {
            return clips.Count;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips[newName] = clip;
        }

        // On an object made from a prefab, a missing clip is made, since the prefab would have held it.
        public AnimationClip GetClip(string name)
        {
            AnimationClip found;
            if (name != null && clips.TryGetValue(name, out found))
            {
                return found;
            }
            if (clip != null && clip.name == name)
            {
                return clip;
            }
            if (name != null && owner != null && owner.fromPrefab)
            {
                found = new AnimationClip();
                found.name = name;
                clips[name] = found;
                return found;
            }
            return null;
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            playing = new ClipPlayer(clip);
            return true;
        }

        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation);
            if (c == null)
            {
                return false;
            }
            playing = new ClipPlayer(c);
            return true;
        }

        public bool IsPlaying(string name)
        {
            return playing != null && playing.clip.name == name;
        }

        public void Stop()
        {
            playing = null;
        }

        public void Stop(string name)
        {
            if (IsPlaying(name))
            {
                playing = null;
            }
        }

        bool IFrameTicker.Tick(float deltaTime)
        {
            if (destroyed)
            {
                return false;
            }
            if (playing != null && enabled && owner != null && owner.activeInHierarchy)
            {
                ClipPlayer current = playing;
                if (!current.Advance(deltaTime, owner) && playing == current)
                {
                    playing = null;
                }
            }
            return true;
        }

        internal override void OnAttached()
        {
            Lifecycle.AddTicker(this);
        }

        internal override void OnCloned()
        {
            clips = new Dictionary<string, AnimationClip>(clips);
            playing = null;
        }
    }
}
