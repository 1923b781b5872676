using UnityEngine;

/// <summary>
/// The settings of the curved-world material: how far and how much the road bends.
/// </summary>
public class SettingMaterial : MonoBehaviour
{
    public static SettingMaterial instance;

    public float distance;
    public Vector4 offset;

    private void Awake()
    {
        instance = this;
    }
}
