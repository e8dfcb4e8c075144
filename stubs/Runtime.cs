// Stand-in for the rest of UnityEngine that the game's scripts call: logging, settings kept in a file,
// Resources read from WAV files beside the program, audio that prints what it plays, and plain
// components for camera, sprites, animator, particles and 2D colliders (nothing is rendered).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();
        public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine(message); }
        public static void LogError(object message) { if (unityLogger.logEnabled) Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static int targetFrameRate;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 540 by 960 in this stub. Unity reports the real screen or
        /// window size.
        /// </summary>
        public static int width => 540;
        public static int height => 960;
    }

    // key=value lines in the file that the host names
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        public static string FilePath
        {
            get => path;
            set
            {
                path = value;
                values = File.Exists(value)
                    ? File.ReadAllLines(value).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => HasKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : 0;
        public static float GetFloat(string key) => HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : 0;
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        static void Set(string key, string value)
        {
            // Every set writes the whole file at once. Unity's PlayerPrefs writes to disk when
            // Save is called or the application quits.
            values[key] = value;
            Save();
        }

        static void Save()
        {
            if (path != null)
                File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class ResourceRequest
    {
        public bool isDone => true;
        public Object asset;
    }

    // Resources/<path>.wav beside the running program
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        /// <summary>
        /// This stub loads only WAV files, as AudioClips, from a Resources folder beside the
        /// program. Any other path gives null, while Unity's Resources can load any asset type.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (!File.Exists(file))
                return null;
            byte[] wav = File.ReadAllBytes(file);
            // a canonical header: byte rate at 28, data size at 40
            return new AudioClip { name = Path.GetFileName(path), length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
        }

        /// <summary>
        /// Loads synchronously, so the request is already done. Unity's LoadAsync finishes in a
        /// later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path) };

        // nothing is held in memory beyond the clip itself
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> playing = new List<AudioSource>();
        float playedFor;
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, playOnAwake = true;
        public bool isPlaying => playing.Contains(this);

        // the speaker: one line a sound
        public void Play()
        {
            if (clip == null)
                return;
            Console.WriteLine(FormattableString.Invariant($"♪ {clip.name} volume {volume:0.##} pitch {pitch:0.##}"));
            playedFor = 0;
            if (!isPlaying)
                playing.Add(this);
        }

        public void Stop() { playing.Remove(this); }

        // a clip that doesn't loop stops after its length
        internal static void Step(float deltaTime)
        {
            foreach (AudioSource s in playing.ToList())
            {
                s.playedFor += deltaTime;
                if (s.destroyed || s.clip == null || (!s.loop && s.playedFor >= s.clip.length))
                    s.Stop();
            }
        }
    }

    public class Sprite : Object { }
    public class Texture2D : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = (float)Screen.width / Screen.height;
    }

    public class Animator : Behaviour
    {
        public string trigger;
        /// <summary>
        /// This stub only remembers the last trigger name. Unity's Animator feeds the trigger to
        /// its state machine.
        /// </summary>
        public void SetTrigger(string name) { trigger = name; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }
}
