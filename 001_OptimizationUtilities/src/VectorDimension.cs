/*
 * Names the four vector components X, Y, Z and W, numbered 0 to 3.
 */
using UnityEngine;

namespace OptimizationUtilities {
	public enum VectorDimension
	{
		X,
		Y,
		Z,
		W
	}
}
