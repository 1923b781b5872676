// Stand-in for the Unity engine: cameras, colliders, renderers, shaders, the screen, animations, input
// and audio sources keep their state; nothing is drawn or heard, and physics only casts rays at boxes. A collision reaches a script when the host sends
// OnCollisionEnter2D or OnTriggerEnter to its object, as physics would.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => System.Linq.Enumerable.FirstOrDefault(
            System.Linq.Enumerable.OfType<Camera>(Scene.LiveComponents()), c => c.enabled && c.CompareTag("MainCamera"));
    }

    public struct Bounds
    {
        public Vector3 min, max;

        public Bounds(Vector3 center, Vector3 size)
        {
            min = center - size * 0.5f;
            max = center + size * 0.5f;
        }
    }

    /// <summary>A collider is a point at its object unless it has a size.</summary>
    public class Collider : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    /// <summary>A box aligned with the world axes, at center from its object, scaled with it.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => new Bounds(transform.position + center, Vector3.Scale(size, transform.localScale));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Global shader values, kept for whoever reads them.</summary>
    public static class Shader
    {
        internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

        public static void SetGlobalFloat(string name, float value) => globals[name] = value;

        public static void SetGlobalVector(string name, Vector4 value) => globals[name] = value;
    }

    /// <summary>The screen's size in pixels, which the host sets.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D { }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void Rewind() { }
    }

    /// <summary>What the host types: the characters typed this frame, cleared after each frame.</summary>
    public static class Input
    {
        public static string inputString { get; set; } = string.Empty;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        /// <summary>Plays the clip from a new "One shot audio" object at the position, as Unity does.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var oneShot = new GameObject("One shot audio");
            oneShot.transform.position = position;
            var source = oneShot.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
        }
    }
}
