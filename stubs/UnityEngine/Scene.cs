// Stand-in for the Unity engine: cameras, 2D colliders and audio sources keep their state; nothing
// is drawn, simulated or heard. A collision reaches a script when the host sends
// OnCollisionEnter2D to its object, as physics would.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => System.Linq.Enumerable.FirstOrDefault(
            System.Linq.Enumerable.OfType<Camera>(Scene.LiveComponents()), c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D { }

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
