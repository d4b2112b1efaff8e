/*
 * Leaves a trail of spawned objects, one each time the bullet has moved more than distanceTrigger
 * from the last spawn point.
 */
using UnityEngine;
namespace WitchThief {
public class BM_SpawnOverDistance : BulletModifier {
  public GameObject SpawnedObject;
  public float distanceTrigger;
  private Vector3 lastPos;


	private void Start ()
	{
		lastPos = transform.position;
	}

	private void Update ()
	{
		if(Vector3.Distance(lastPos, transform.position) > distanceTrigger){
			Instantiate(SpawnedObject, transform.position, Quaternion.identity);

			lastPos = transform.position;
		}
	}
}
}
