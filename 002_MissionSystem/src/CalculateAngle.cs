/*
 * Returns the slope angle in degrees of the line between two points, as the arctangent of the y
 * rise over the x run.
 */
using UnityEngine;

public class CalculateAngle : MonoBehaviour {
	public static float GetAngle(Vector3 form, Vector3 to){
		Vector3 at = Constants.VectorZero;
		at.x = to.x;
		at.y = form.y;
		
		float hi = to.y - at.y;
		float adyacente = at.x - form.x;
		
		float tangente = hi/adyacente;
		
		return RadToDegree(Mathf.Atan(tangente));
	}

	public static float RadToDegree(float radius){
		return radius*180/Mathf.PI;
	}
}
