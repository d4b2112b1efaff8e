/*
 * Activates its traps on the first trigger entry by any collider, then destroys its whole object.
 */
using UnityEngine;

[AddComponentMenu("Warden/Trigger/Tripwire")]
public class Tripwire : TrapTrigger
{
	void OnTriggerEnter(Collider other)
	{
		ActivateTraps();
		Destroy(gameObject);
	}
}
