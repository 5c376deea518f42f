// Stand-in for the Unity engine: the values, components and services that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(float k, Vector3 v) => new Vector3(k * v.x, k * v.y, k * v.z);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    }

    public record struct Color(float r, float g, float b, float a = 1f)
    {
        public static Color red => new Color(1, 0, 0);
    }

    public enum KeyCode { Escape }

    public enum RuntimePlatform { Android }

    public class WaitForSeconds
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) => _seconds = seconds;
    }

    public class Collision { public GameObject gameObject; }

    public class AudioClip { public string name; }

    public class Material { public Vector2 mainTextureOffset; }

    public class BoxCollider : Behaviour { }

    /// <summary>
    /// aspect is a plain field that stays 0 until set, while Unity's camera reports the screen's
    /// width over height.
    /// </summary>
    public class Camera : Behaviour { public float aspect; }

    public class Light : Behaviour { public float intensity = 1f; }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    // Plays its clip each time its object becomes active (play on awake).
    public class AudioSource : Behaviour
    {
        // The clips played, in order, for the host to tell.
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        /// <summary>
        /// The clip is recorded even when the source is disabled, while Unity plays nothing then.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) => Played.Add(oneShot.name);
        internal override void Enabled() { if (clip != null) Played.Add(clip.name); }
    }

    public static class Time
    {
        // One fixed step a frame.
        public static float deltaTime => 0.02f;
        public static float time => Engine.Frames * deltaTime;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);
    }

    public static class Application
    {
        // The stand-in stands for the phone.
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Only a flag is set and frames go on until the host checks it, while Unity's Quit ends
        /// the player.
        /// </summary>
        public static void Quit() => Engine.Quit = true;
        // At the end of the frame every object goes and the level's scene is built.
        public static void LoadLevel(string name) => Engine._nextLevel = name;
    }

    public static class Screen
    {
        public static int sleepTimeout = -2;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Random
    {
        static readonly System.Random _random = new System.Random();
        public static int Range(int min, int max) => _random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    // Ints in a plain text file in the working folder, one "key=value" a line.
    public static class PlayerPrefs
    {
        const string Path = "PlayerPrefs.txt";
        static Dictionary<string, int> _prefs;

        static Dictionary<string, int> Prefs => _prefs ??= File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Prefs.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(Path, Prefs.Select(p => p.Key + "=" + p.Value));
    }
}
