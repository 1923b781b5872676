using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of a prefab, reused: an inactive copy is handed out, or a new one when all are in use.
/// </summary>
public class Pool : MonoBehaviour
{
    [SerializeField] private GameObject prefab;

    private readonly List<GameObject> instances = new List<GameObject>();

    /// <summary>
    /// An inactive copy of the prefab, placed at the transform.
    /// </summary>
    public T GetAvailableObject<T>(Transform place) where T : Component
    {
        GameObject instance = instances.Find(copy => !copy.activeSelf);
        if (instance == null)
        {
            instance = Instantiate(prefab);
            instance.SetActive(false);
            instances.Add(instance);
        }
        instance.transform.position = place.position;
        instance.transform.rotation = place.rotation;
        return instance.GetComponent<T>();
    }
}
