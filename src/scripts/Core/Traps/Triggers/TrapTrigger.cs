/*
 * Base for trigger components. ActivateTraps and DeactivateTraps set the activated flag, then call
 * the matching method on each assigned trap, skipping null entries.
 */
using UnityEngine;

public class TrapTrigger : SuperBehaviour
{
	public Trap[] traps;
	[HideInInspector]public bool activated;
	
	protected void ActivateTraps()
	{
		activated = true;
		
		foreach(Trap trap in traps)
		{
			if(trap != null)
			{
				trap.Activate();
			}
		}
	}
	
	protected void DeactivateTraps()
	{
		activated = false;
		
		foreach(Trap trap in traps)
		{
			if(trap != null)
			{
				trap.Deactivate();
			}
		}
	}
}
