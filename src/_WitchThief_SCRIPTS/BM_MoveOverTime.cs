/*
 * Moves a bullet along the ticked axes every frame. The distance is scaled by delta time,
 * gameTimeScalar and the difficulty bullet speed.
 */
using UnityEngine;

namespace WitchThief {
public class BM_MoveOverTime : BulletModifier {
	[Tooltip("How quickly will it move")]
	public float speed = 1f;
	[Tooltip("In which space will it translate")]
	public Space space;
	[Tooltip("On which axis will this move")]
	public bool x;
	[Tooltip("On which axis will this move")]
	public bool y;
	[Tooltip("On which axis will this move")]
	public bool z;
	private float speedResult;

	private void Update () {
		// Example: speed 2, deltaTime 0.016, scalar 1 and difficulty speed 1.5 move it 0.048 units
		// this frame.
		speedResult = speed * (Time.deltaTime * WitchThiefBehaviour.gameTimeScalar) * WitchThiefBehaviour.currentDiffBulletSpeed;

		// Every ticked axis moves by the same amount, so ticking x and z moves diagonally about
		// 1.41 times as far.
		transform.Translate(x ? speedResult : 0f, y ? speedResult : 0f, z ? speedResult : 0f, space);
	}
}
}
