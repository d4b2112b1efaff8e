/*
 * Turns a bullet about its y axis by a fixed angle at a fixed interval, either always the same way
 * or alternating.
 */
using UnityEngine;

namespace WitchThief {
public class BM_PeriodicRotationShift : BulletModifier {
	[Tooltip("How much should it rotate by?")]
	public float rotationAmount = 45f;
	[Tooltip("How frequently should it rotate?")]
  	public float rotationFrequency = 1f;
	[Tooltip("Should it alternate between left and right?")]
  	public bool alternating;
  	private float lastRotateTime;
  	private Vector3 newRot;
  	private bool rotRight;

	private void Start ()
	{
		// newRot starts from rot and accumulates, so successive turns stack.
		newRot = rot.eulerAngles;
	}

	private void Update ()
	{
		if (Time.time > lastRotateTime + rotationFrequency) {
			lastRotateTime = Time.time;

			// rotRight starts false, so the first alternating turn subtracts rotationAmount and
			// the next one adds it back.
			if (alternating) {
				if (rotRight) {
					newRot.y += rotationAmount;
					rotRight = false;
				} else if (!rotRight) {
					newRot.y -= rotationAmount;
					rotRight = true;
				}
			} else {
				newRot.y += rotationAmount;
			}

			transform.rotation = Quaternion.Euler(newRot);
		}
	}
}
}
