/*
 * Fires its traps when a collider on triggerableLayer, or any collider if triggerableByAnything is
 * set, enters, and releases them when it leaves. The trapsOnExit array gets the opposite calls.
 * Events in the first second after a level loads are ignored.
 */
using UnityEngine;

[AddComponentMenu("Warden/Trigger/Trigger Zone")]
public class TriggerZone : TrapTrigger
{
	[Tooltip("Ignore the above layer and activate on any collision")]public bool triggerableByAnything;
	[Tooltip("Destroy self after activating")]
	public bool oneTime;
	[Tooltip("This operate as opposites to the regular traps - they activate when the zone is left, and deactivate when it's entered")]
	public Trap[] trapsOnExit = new Trap[0];
	[Tooltip("Layer 8 = player layer")]
	public int triggerableLayer = 8;
	
	public bool debugThis;

	void Reset()
	{
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Overlaps during the first second after load never reach the traps.
		if(Time.timeSinceLevelLoad < 1)
			return;
		
		if (triggerableByAnything || other.gameObject.layer == triggerableLayer)
		{
			ActivateTraps();
			foreach(Trap trap in trapsOnExit)
			{
				if(trap != null)
				{
					trap.Deactivate();
				}
			}
			if(oneTime)
			{
				// Destroy(this) removes only this component, so the object and its collider
				// remain.
				Destroy(this);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(Time.timeSinceLevelLoad < 1)
			return;
		
		if (triggerableByAnything || other.gameObject.layer == triggerableLayer)
		{
			DeactivateTraps();
			foreach(Trap trap in trapsOnExit)
			{
				if(trap != null)
				{
					trap.Activate();
				}
			}
			if(oneTime)
			{
				Destroy(this);
			}
		}
	}
}
