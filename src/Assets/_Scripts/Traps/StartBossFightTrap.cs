/*
 * Starts the assigned boss's fight when activated.
 */
using UnityEngine;
using WitchThief;

public class StartBossFightTrap : Trap
{
	public Boss targetBoss;

	public override void Activate()
	{
		base.Activate();
		targetBoss.BeginBossFight();
	}
}
