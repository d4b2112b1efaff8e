/*
 * Activates its linked traps whenever this component or its object is disabled, including on
 * destruction.
 */
using UnityEngine;

public class OnDisableTrigger : TrapTrigger
{
	void OnDisable()
	{
		ActivateTraps();
	}
}
