/*
 * Activates its traps whenever the object has moved more than distanceTrigger from where it last
 * fired, until it is maxDistance from its start. Then it fires finalTrap once and can destroy
 * itself.
 */
using UnityEngine;

public class TravelTrigger : TrapTrigger
{
	public float distanceTrigger;
	public float maxDistance;
	public Trap finalTrap;
	public bool destroyOnComplete;
	
	Vector3 lastPos;
	Vector3 orgPos;
	
	bool finshed;
	
	void Start()
	{
		orgPos = transform.position;
		lastPos = transform.position;
	}
	
	void Update()
	{
		if(Vector3.Distance(orgPos, transform.position) < maxDistance)
		{
			// Example: with distanceTrigger 2, moving 5 units in a straight line fires just past 2
			// and again just past 4.
			if(Vector3.Distance(lastPos, transform.position) > distanceTrigger)
			{
				ActivateTraps();
				lastPos = transform.position;
			}
		}
		else if(!finshed)
		{
			if(finalTrap != null)
			{
				finalTrap.Activate();
			}
			
			finshed = true;
			if(destroyOnComplete)
			{
				Destroy(gameObject);
			}
		}
	}
}
