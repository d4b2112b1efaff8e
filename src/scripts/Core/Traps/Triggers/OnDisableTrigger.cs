using UnityEngine;
using VellaDex.DataStructures;

public class OnDisableTrigger : TrapTrigger
{
	void OnDisable()
	{
		ActivateTraps();
	}
}
