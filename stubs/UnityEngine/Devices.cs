// Stand-in for the Unity engine: camera, sound, physics parts, animation and input, as plain
// parts that keep their state and print what they play.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip == null) return;
            Console.WriteLine("play " + clip.name + " at volume " + volume * volumeScale);
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
    }

    public class Animation : Behaviour
    {
        string clip;
        public void Play(string name) => clip = name;
        public bool IsPlaying(string name) => clip == name;
    }

    // The state is the first of Death, Jump and Slide whose bool is set, else Run; each clip lasts
    // one second of game time.
    public class Animator : Behaviour
    {
        static readonly string[] states = { "Death", "Jump", "Slide" };
        readonly HashSet<string> set = new HashSet<string>();
        string state = "Run";
        float since;

        public void SetBool(string name, bool value)
        {
            if (value) set.Add(name); else set.Remove(name);
            var now = states.FirstOrDefault(set.Contains) ?? "Run";
            if (now != state) since = Time.time;
            state = now;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(state, Time.time - since);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public float normalizedTime { get; }
        public AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public bool IsName(string name) => name == state;
    }

    public enum KeyCode { Escape, Space, UpArrow, DownArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public int fingerId;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static bool GetKey(KeyCode key) => pressed.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        // The host's: input for the next frame. The pointer is in GUI pixels; click presses it for
        // the frame, pointerDown holds it, typed is what is typed into the field under it.
        public static Vector2 pointer;
        public static bool click, pointerDown;
        public static string typed = "";
        public static void Press(KeyCode key) => pressed.Add(key);
        public static void SetTouches(params Touch[] frameTouches) => touches = frameTouches;

        internal static void EndFrame()
        {
            pressed.Clear();
            touches = new Touch[0];
            click = pointerDown = false;
            typed = "";
        }
    }
}
