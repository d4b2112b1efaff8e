/*
 * Spawns spawnedObject at this object's position, with no rotation, when this component is
 * destroyed.
 */
using UnityEngine;
namespace WitchThief {
public class BM_SpawnOnDestroyed : BulletModifier {
  public GameObject spawnedObject;

	private void OnDestroy ()
	{
		if (spawnedObject != null) {
			Instantiate(spawnedObject, transform.position, Quaternion.identity);
		}
	}
}
}
