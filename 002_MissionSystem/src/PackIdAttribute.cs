using UnityEngine;

/// <summary>
/// Marks a string field that holds the id of a pack of the purchases catalogue, for the inspector.
/// </summary>
public class PackIdAttribute : PropertyAttribute
{
}
