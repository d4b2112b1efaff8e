/*
 * Moves a bullet in two speed stages separated by a pause, all driven from one Start coroutine
 * that never ends. Elapsed time in t is scaled by gameTimeScalar, and ApplySpeed translates by
 * speedResult on each enabled axis in the chosen space.
 */
using System.Collections;
using UnityEngine;

namespace WitchThief {
public class BM_MoveOverTimeTwoStage : BulletModifier {
	[Tooltip("How quickly will it move in its first stage")]
  	public float startSpeed = 1f;
	[Tooltip("How quickly it will move in its second stage")]
  	public float secondarySpeed = 5f;
	[Tooltip("How long it will pause in between its two speeds")]
  	public float pauseDuration = 1f;
	[Tooltip("The length of time it will spend in its first stage")]
  	public float startSpeedDuration = 2f;
	[Tooltip("In which space will it translate")]
  	public Space space;
	[Tooltip("On which axis will this move")]
	public bool x;
	[Tooltip("On which axis will this move")]
	public bool y;
	[Tooltip("On which axis will this move")]
	public bool z;
  	private float speedModifier;
  	private float speedResult;
	private float t;

	private IEnumerator Start ()
	{
		t = 0f;
		t = 0f;

		while(t < startSpeedDuration) {
			t += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;

			// Per-frame step; e.g. startSpeed 1, frame time 0.02, scalar 1 and difficulty 1 move
			// 0.02 units on each enabled axis.
			speedResult = startSpeed * (Time.deltaTime * WitchThiefBehaviour.gameTimeScalar) * WitchThiefBehaviour.currentDiffBulletSpeed;

			ApplySpeed();

			yield return null;
		}

		t = 0f;

		// Nothing translates in this loop, so the bullet stands still for pauseDuration of scaled
		// time.
		while(t < pauseDuration) {
			t += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar;

			yield return null;
		}

		while(true) {
			speedResult = secondarySpeed * (Time.deltaTime * WitchThiefBehaviour.gameTimeScalar) * WitchThiefBehaviour.currentDiffBulletSpeed;

			ApplySpeed();

			yield return null;
		}
	}

	private void ApplySpeed () {
		transform.Translate(x ? speedResult : 0f, y ? speedResult : 0f, z ? speedResult : 0f, space);
	}
}
}
