/*
 * Sways an object side to side along its right vector forever. Start first moves half the
 * distance, then alternates full moves in each direction. Each move runs as a nested coroutine
 * that finishes before the next one begins.
 */
using System;
using System.Collections;
using UnityEngine;
namespace WitchThief {
public class WaveyBulletSway : WitchThiefBehaviour {
  	public bool AlignWithEntity;
  	public Entity targetEntity;
  	public float moveDistance;
  	public float moveSpeed;

	private IEnumerator Start () {
		// Half step in, to make it "out" last
		yield return StartCoroutine(Order_MoveDistance(moveDistance * 0.5f, moveSpeed));

		while(true) {
			yield return StartCoroutine(Order_MoveDistance(-moveDistance, moveSpeed));
			yield return StartCoroutine(Order_MoveDistance(moveDistance, moveSpeed));

			yield return null;
		}
	}

	private IEnumerator Order_MoveDistance (float moveDistance, float moveSpeed) {
		if(debugThis) Debug.Log("Moving Distance");

		// The target is fixed at the start of each leg, so the object heads for that point for the
		// whole leg.
		Vector3 targetPosition = pos + right * moveDistance;

		float currentDistanceToPosition = Vector3.Distance(pos, targetPosition);

		float threshold = 0.025f; // How close is enough to either end of the walk

		while(currentDistanceToPosition > threshold) {
			currentDistanceToPosition = Vector3.Distance(pos, targetPosition);

			// MoveTowards never overshoots the target, so each leg ends on it.
			transform.position = Vector3.MoveTowards(pos, targetPosition, Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * moveSpeed);

			yield return null;
		}

		if(debugThis) Debug.Log("Moving Distance");

		yield return null;
	}
}
}
