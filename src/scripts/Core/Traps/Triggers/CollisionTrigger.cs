/*
 * Activates its traps on a physics collision. With triggerOnlyOnce it fires on the first hit only
 * and disables its collider; otherwise it fires on every collision.
 */
using UnityEngine;

public class CollisionTrigger : TrapTrigger
{
	public bool triggerOnlyOnce;
	
	bool hasActivated;
	
	void Start()
	{
		if (!transform.GetComponent<Collider>() && !transform.GetComponent<Rigidbody>())
		{
			Debug.Log("No collider or rigidbody attached!");
		}
	}
	
	void OnCollisionEnter()
	{
		if (!hasActivated)
		{
			ActivateTraps();
		}
		
		hasActivated = triggerOnlyOnce;
		
		if (triggerOnlyOnce)
		{
			transform.GetComponent<Collider>().enabled = false;
		}
	}
}
