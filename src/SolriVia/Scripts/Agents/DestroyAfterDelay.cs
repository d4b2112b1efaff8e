/*
 * Destroys its GameObject after delay seconds of game time scaled by gameTimeScalar, so a scalar
 * of 0 holds it indefinitely.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DestroyAfterDelay : MonoBehaviour {
	
	public float delay;
	float t;
	IEnumerator Start() {
		t = delay;
		while(t >= 0) {
			t -= Time.deltaTime * WitchThief.WitchThiefBehaviour.gameTimeScalar;
			yield return null;
		}
		Destroy(gameObject);
		yield return null;
	}
}
