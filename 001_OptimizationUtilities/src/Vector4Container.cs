/*
 * Holds a Vector4 inside a class, so it is shared by reference.
 */
using UnityEngine;

namespace OptimizationUtilities
{
    public class Vector4Container
    {
        public Vector4 Vector;
    }
}
