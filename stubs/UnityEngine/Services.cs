// Stand-in for the Unity engine: the log, the platform, saved preferences, ray casts at box colliders
// and the inspector's attributes. Particle systems keep their state and do nothing more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Fixed true in this stub; in Unity it is true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// The context is ignored here; Unity uses it to select that object when the message is
        /// clicked in the Console.
        /// </summary>
        public static void Log(object message, Object context) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The stand-in runs as a desktop player.</summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The folder the game's data ships in, holding its Resources folder.</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');

        /// <summary>Set by the PERSISTENT_DATA_PATH environment variable, so each run can keep its own.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>Preferences kept in memory and written to PlayerPrefs.json under persistentDataPath by Save and when the program quits.</summary>
    public static class PlayerPrefs
    {
        static PlayerPrefs()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => { if (values != null) Save(); };
        }

        private static Dictionary<string, JsonElement> values;
        private static string loadedFrom;

        private static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                // The store is reloaded whenever persistentDataPath changes, dropping values set
                // but not saved, while Unity keeps its preferences in one fixed place.
                if (values == null || loadedFrom != File)
                {
                    loadedFrom = File;
                    values = System.IO.File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(loadedFrom))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));

        /// <summary>Forgets what was not saved, as a program that is killed does.</summary>
        internal static void Drop() => values = null;
    }

    public sealed class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get => system.emitting;
                set => system.emitting = value;
            }
        }

        private bool emitting = true;

        public EmissionModule emission => new EmissionModule { system = this };

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public static class Physics
    {
        /// <summary>Casts the ray at the box colliders on the mask's layers; the hit is the nearest box face met.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (BoxCollider box in Scene.LiveComponents().OfType<BoxCollider>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Bounds b = box.bounds;
                // Unlike Unity, the direction is not normalized, so maxDistance and enter count
                // lengths of direction; and a ray that starts inside a box keeps enter at 0 and
                // hits at its origin, where Unity skips colliders that contain the origin.
                float enter = 0, exit = maxDistance;
                bool missed = false;
                foreach (var (o, d, min, max) in new[] { (origin.x, direction.x, b.min.x, b.max.x), (origin.y, direction.y, b.min.y, b.max.y), (origin.z, direction.z, b.min.z, b.max.z) })
                {
                    if (Math.Abs(d) < 1e-9f) { missed |= o < min || o > max; continue; }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (missed || enter > exit || enter >= nearest) continue;
                nearest = enter;
                hitInfo = new RaycastHit { point = origin + direction * enter };
            }
            return nearest < float.MaxValue;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;

        public SpaceAttribute(float height) { this.height = height; }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        /// <summary>
        /// Takes one type only, whereas Unity's RequireComponent also has constructors for two and
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The stand-in has one scene, built by the host in code.</summary>
    public static class SceneManager { }
}
