/*
 * Activates all its linked traps once, as soon as the component starts.
 */
using UnityEngine;

public class AutoTrigger : TrapTrigger
{
	void Start()
	{
		ActivateTraps();
	}
}
