/*
 * At Start, casts a ray from this object along one of its own local axes, chosen by vecDir, and
 * moves the object to the nearest hit on mask, offset along that axis.
 */
using UnityEngine;

public class DropToGroundAtStart : MonoBehaviour
{
	
	RaycastHit hit;
	Ray ray = new Ray(Vector3.zero, Vector3.up);
	
	public LayerMask mask;
	public float dropOffSet;
	public enum DropVector{
		Forward,
		Back,
		Up,
		Down,
		Right,
		Left
	}
	public DropVector vecDir;
	Vector3 dir;
	
	void Start() {
		
		//Determine direction to cast the drop vector.
		if (vecDir == DropVector.Forward) {
			dir = transform.forward; 
		}
		else if (vecDir == DropVector.Back) {
			dir = -transform.forward; 
		}
		else if (vecDir == DropVector.Up) {
			dir = transform.up;
		}
		else if (vecDir == DropVector.Down) { 
			dir = -transform.up;
		}
		else if (vecDir == DropVector.Right) {
			dir = transform.right; 
		}
		else if (vecDir == DropVector.Left) { 
			dir = -transform.right;
		}
		
		DropToGround ();
	}
	
	void DropToGround() {
		ray.direction = dir;
		ray.origin = transform.position;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask)) {
			// A positive dropOffSet pushes the object past the hit point; with Down and -0.5 it
			// ends 0.5 above the hit. With no hit it stays where it is.
			transform.position = hit.point + dir * dropOffSet;
		}
	}
}
