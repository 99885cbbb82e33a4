// Stand-in for the Unity engine: animation, sound, camera and rendering. No clips or meshes exist here, so
// these keep state only: what was played, triggered or shown. A played clip runs for its length (1 s unless
// the host sets AnimationState.length), then stops unless it loops or clamps.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public int layer;
        public WrapMode wrapMode = WrapMode.Default;
        public float length = 1f;
        public float time;
        public bool enabled;
        internal float startedAt;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public WrapMode wrapMode = WrapMode.Default;
        [NonSerialized] Dictionary<string, AnimationState> _states;
        /// <summary>Every clip name played, in order (the host reads it).</summary>
        [NonSerialized] public List<string> played;

        Dictionary<string, AnimationState> States()
        {
            if (_states == null) _states = new Dictionary<string, AnimationState>();
            if (played == null) played = new List<string>();
            return _states;
        }

        /// <summary>
        /// Reading any name creates and stores a state here, so Play and CrossFade accept every
        /// name and return true. In Unity the indexer gives null for a clip the component does not
        /// hold, and Play returns false for it.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!States().TryGetValue(name, out s))
                {
                    s = new AnimationState();
                    s.name = name;
                    _states[name] = s;
                }
                return s;
            }
        }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(States().Values).GetEnumerator(); }

        /// <summary>
        /// This returns true without starting anything. Unity's Play() starts the component's
        /// default clip.
        /// </summary>
        public bool Play() { return true; }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            foreach (AnimationState other in _states.Values)
                if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer)) other.enabled = false;
            s.enabled = true;
            s.time = 0f;
            s.startedAt = Time.time;
            played.Add(animation);
            return true;
        }
        public void CrossFade(string animation) { Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// fadeLength is ignored here and the clip starts at once, like Play. Unity blends the clip
        /// in over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public bool IsPlaying(string name)
        {
            AnimationState s;
            if (!States().TryGetValue(name, out s) || !s.enabled) return false;
            WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
            float speed = Math.Abs(s.speed) < 1e-6f ? 1e-6f : Math.Abs(s.speed);
            if (Time.time - s.startedAt < s.length / speed) return true;
            s.enabled = false;
            return false;
        }
        public bool isPlaying
        {
            get
            {
                foreach (string n in new List<string>(States().Keys)) if (IsPlaying(n)) return true;
                return false;
            }
        }
        public void Stop() { foreach (AnimationState s in States().Values) s.enabled = false; }
        public void Stop(string name) { this[name].enabled = false; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] Dictionary<string, int> _integers;

        public void SetInteger(string name, int value)
        {
            if (_integers == null) _integers = new Dictionary<string, int>();
            _integers[name] = value;
        }
        public int GetInteger(string name)
        {
            int v;
            return _integers != null && _integers.TryGetValue(name, out v) ? v : 0;
        }
        /// <summary>Every trigger set, in order (the host reads it).</summary>
        [NonSerialized] public List<string> triggers;

        public void SetTrigger(string name)
        {
            if (triggers == null) triggers = new List<string>();
            triggers.Add(name);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        /// <summary>
        /// Only Play and Stop change this field, so it stays true after the clip would have ended.
        /// In Unity, isPlaying is read-only and turns false by itself when a non-looping clip
        /// finishes.
        /// </summary>
        public bool isPlaying;
        /// <summary>Every clip played on this source, in order (the host reads it).</summary>
        [NonSerialized] public List<AudioClip> played;

        void Played(AudioClip c)
        {
            if (played == null) played = new List<AudioClip>();
            played.Add(c);
        }

        public void Play() { isPlaying = true; Played(clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { Played(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Played(c); }

        /// <summary>Every clip played at a point, in order (the host reads it).</summary>
        public static readonly List<AudioClip> playedAtPoint = new List<AudioClip>();
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { playedAtPoint.Add(c); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { playedAtPoint.Add(c); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>The first active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }
}
