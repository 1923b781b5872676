/*
 * Assigns a layer to a game object and, by recursing through its transform's children, to every
 * descendant.
 */
using UnityEngine;

namespace CustomExtensions
{
    public static class GameObjectExtension
    {
        public static void SetLayerRecursively(this GameObject reference, int layer)
        {
            reference.layer = layer;

            foreach (Transform child in reference.transform)
            {
                child.gameObject.SetLayerRecursively(layer);
            }
        }
    }
}
