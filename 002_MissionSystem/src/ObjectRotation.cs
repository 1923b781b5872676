/*
 * Spins the object about its local Z axis at one full turn per second.
 */
using UnityEngine;

public class ObjectRotation : MonoBehaviour
{
	void Update ()
    {

        transform.Rotate(Vector3.forward * Time.deltaTime * 360f);
	
	}
}
