/*
 * Holds a Vector2 inside a class, so it is shared by reference.
 */
using UnityEngine;

namespace OptimizationUtilities
{
    public class Vector2Container
    {
        public Vector2 Vector;
    }
}
