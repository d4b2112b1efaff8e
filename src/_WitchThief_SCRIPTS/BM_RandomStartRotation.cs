/*
 * Gives a bullet a random rotation offset on the chosen axes as soon as it is created.
 */
using UnityEngine;

namespace WitchThief {
public class BM_RandomStartRotation : BulletModifier {
	public bool X;
	public bool Y;
	public bool Z;
	public float minRot;
	public float maxRot;
	private Vector3 newRot;
	private Quaternion newRotQuaternion;

	private void Awake ()
	{
		newRot = transform.rotation.eulerAngles;

		if (X) {
			// Each enabled axis gets its own independent roll between minRot and maxRot.
			newRot.x += UnityEngine.Random.Range(minRot, maxRot);
		}

		if (Y) {
			newRot.y += UnityEngine.Random.Range(minRot, maxRot);
		}

		if (Z) {
			newRot.z += UnityEngine.Random.Range(minRot, maxRot);
		}

		newRotQuaternion = Quaternion.Euler(newRot);

		transform.rotation = newRotQuaternion;
	}
}
}
