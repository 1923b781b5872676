/*
 * Runs the inspector-assigned callback whenever any 2D collision starts on this object.
 */
using UnityEngine;

public class Collision2DNotifier : MonoBehaviour 
{
    [SerializeField]
	EventDelegate MethodToCall;

	void OnCollisionEnter2D(Collision2D col)
	{
		MethodToCall.Execute ();
	}
}
