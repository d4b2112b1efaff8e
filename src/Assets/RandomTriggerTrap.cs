/*
 * Activates exactly one randomly picked trap from its list per activation.
 */
using UnityEngine;

public class RandomTriggerTrap : Trap
{
    [Tooltip("Only one of these traps will fire.")]
    public Trap[] traps;

    private int randomResult;

    public override void Activate()
    {
        base.Activate();
        // The int overload excludes the upper bound, so the index stays within 0 to Length - 1.
        randomResult = Random.Range(0, traps.Length);
        traps[randomResult].Activate();
    }
}
