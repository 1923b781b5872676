using UnityEngine;

/// <summary>
/// A car's own particles: the skid at the start of the race.
/// </summary>
public class ParticlesSystem : MonoBehaviour
{
    [SerializeField] private ParticleSystem derrapeInicial;

    public void EnableDerrapeInicial()
    {
        derrapeInicial.Play();
    }
}
