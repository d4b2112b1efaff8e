/*
 * Hides this object's MeshRenderer on Awake, if it has one.
 */
using UnityEngine;

public class DisableMeshAtRuntime : MonoBehaviour
{

	void Awake() {
		MeshRenderer renderer = GetComponent<MeshRenderer>();
		if (renderer) {
			renderer.enabled = false;
		}
	}
}
