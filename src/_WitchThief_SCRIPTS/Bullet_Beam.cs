using System.Collections.Generic;
using UnityEngine;

namespace WitchThief {
/// <summary>
/// A beam. It hurts everything its tags allow along its forward line, each target once until the hit list is cleared.
/// It lives from phase 0 to 1; a channelled weapon holds the phase at 0.5 to keep it alive.
/// </summary>
public class Bullet_Beam : Bullet {
	[Tooltip("How far the beam reaches")]
	public float maxDistance = 10f;
	[Tooltip("How wide the beam is")]
	public float beamRadius = 0.5f;
	[Tooltip("How long the beam lasts from start to end")]
	public float beamLifetime = 1f;

	[HideInInspector]
	public float currentLifePhase;
	[HideInInspector]
	public List<Entity> hitList = new List<Entity>();

	private void Update () {
		CheckCollision();

		currentLifePhase += (Time.deltaTime * WitchThiefBehaviour.gameTimeScalar) / beamLifetime;

		if(currentLifePhase >= 1f) Destroy(gameObject);
	}

	public void CheckCollision () {
		RaycastHit[] hits = Physics.SphereCastAll(pos, beamRadius, fwd, maxDistance);

		foreach(RaycastHit hit in hits) {
			Entity target = FindTarget(hit.collider);
			if(target == null || hitList.Contains(target)) continue;

			if(debugThis) Debug.Log(name + " has hit " + hit.collider.name);

			hitList.Add(target);
			target.DealDamage(damageDealt);
		}
	}
}
}
