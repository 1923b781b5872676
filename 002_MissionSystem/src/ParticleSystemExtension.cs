using UnityEngine;

/// <summary>
/// A Few additiions to easily enable and disabel particla emission
/// </summary>
public static class ParticleSystemExtension
{
    public static void SetEmissionEnabled(this ParticleSystem system, bool emissionEnabled)
    {
        // The emission module is a struct, so it must be copied to a local before its enabled flag
        // can be set.
        var emission = system.emission;
        emission.enabled = emissionEnabled;
    }

    public static void DisableEmission(this ParticleSystem system)
    {
        system.SetEmissionEnabled(false);
    }

    public static void EnableEmission(this ParticleSystem system)
    {
        system.SetEmissionEnabled(true);
    }
}
