using UnityEngine;

/// <summary>
/// Shared values the scripts copy instead of building them again.
/// </summary>
public static class Constants
{
    public static readonly Vector3 VectorZero = Vector3.zero;
}
