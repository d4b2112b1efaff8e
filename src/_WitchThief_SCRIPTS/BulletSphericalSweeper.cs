/*
 * A growing spherical trigger that clears bullets not aimed at enemies and can optionally pull
 * pickups in. It scales up by growSpeed on every axis each frame and is destroyed after lifeTime
 * seconds.
 */
using UnityEngine;
namespace WitchThief {
public class BulletSphericalSweeper : WitchThiefBehaviour {
	[Tooltip("Should this sweeper tell pickups to draw to the player?")]
  	public bool collectPickups;
	[Tooltip("How quickly will this object grow.")]
	public float growSpeed = 1f;
	[Tooltip("For how long will this object exist.")]
	public float lifeTime = 3f;
  	private Vector3 tempScale;

	/// <summary>
	/// Editor setup that adds Rigidbody and SphereCollider components.
	/// </summary>
	private void Reset () {
		transform.gameObject.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = true;

		transform.gameObject.AddComponent<SphereCollider>();
		sphereCol.isTrigger = true;
		sphereCol.radius = 0.1f;
	}

	private void Start () {
		tempScale = transform.localScale;

		Destroy(gameObject, lifeTime);
	}

	private void Update () {
		// Growth is linear: growSpeed 1 with scalar 1 adds one unit of scale per second on each
		// axis.
		tempScale.x += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * growSpeed;
		tempScale.y += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * growSpeed;
		tempScale.z += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * growSpeed;

		scale = tempScale;
	}

	private void OnTriggerEnter(Collider col) {
		if(col.CompareTag("Bullet")) {
			// Bullets that target enemies are left alone, and every other bullet is destroyed.
			if(col.GetComponent<Bullet>().selectedTags == Bullet.TargetTags.OnlyEnemy || col.GetComponent<Bullet>().selectedTags == Bullet.TargetTags.EnemyAndProps) {
				if(debugThis) Debug.Log("Bomb struck player bullet");
			}
			else {
				Destroy(col.gameObject, 0f);
			}
		}

		if(collectPickups) {
			if(col.gameObject.CompareTag("Pickup")) {
				col.GetComponent<Pickup>().ForceCollect();
			}
		}
	}
}
}
