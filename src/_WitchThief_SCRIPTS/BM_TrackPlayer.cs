/*
 * Steers a bullet toward the player every frame for its whole life.
 */
using System.Collections;
using UnityEngine;

namespace WitchThief {
public class BM_TrackPlayer : BulletModifier {
  	[Tooltip("This is a multiplier to ONE SECOND. so 0.5 will make it take 2 SECONDS to reach the player position")]
  	public float trackingSpeed = 0.4f;
  	private Vector3 targetRot;

	private IEnumerator Start ()
	{
		while(true) {
			targetRot = Flatten(WitchThiefBehaviour.thePlayer.pos - pos);

			// The lerp fraction is scaled frame time times trackingSpeed; e.g. 0.4 at 60 fps
			// closes about 0.7% of the remaining gap each frame.
			fwd = Vector3.Lerp(fwd, targetRot, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * trackingSpeed);

			yield return null;
		}
	}
}
}
