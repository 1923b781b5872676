// Stand-in for the Unity engine: cameras, colliders, animations, input and audio sources keep their
// state; nothing is drawn, simulated or heard. A collision reaches a script when the host sends
// OnCollisionEnter2D or OnTriggerEnter to its object, as physics would.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => System.Linq.Enumerable.FirstOrDefault(
            System.Linq.Enumerable.OfType<Camera>(Scene.LiveComponents()), c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Collider : Component { }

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
