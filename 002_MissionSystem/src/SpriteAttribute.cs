using UnityEngine;

/// <summary>
/// Marks a string field that holds the name of a GUI atlas sprite, for the inspector's sprite picker.
/// </summary>
public class SpriteAttribute : PropertyAttribute
{
}
