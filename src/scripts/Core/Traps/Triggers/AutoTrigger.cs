using UnityEngine;
using VellaDex;

public class AutoTrigger : TrapTrigger
{
	void Start()
	{
		ActivateTraps();
	}
}
