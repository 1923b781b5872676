/*
 * Holds a Vector3 inside a class, so it is shared by reference.
 */
using UnityEngine;

namespace OptimizationUtilities
{
    public class Vector3Container
    {
        public Vector3 Vector;
    }
}
