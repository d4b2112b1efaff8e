/*
 * Activates a set of traps with a given percentage chance on each activation.
 */
using UnityEngine;

public class RandomChanceTrap : Trap
{
    [Tooltip("The percentage chance that the trap will fire.")]
    [Range(0, 100)]
    public float chance;

    [Tooltip("The traps that will fire if the chance is lucky.")]
    public Trap[] onChanceTraps;

    private float randomResult;

    public override void Activate()
    {
        base.Activate();
        randomResult = Random.Range(0f, 100f);
        // The float overload of Random.Range includes both ends, so chance 100 always fires and
        // chance 25 fires about a quarter of the time.
        if (randomResult <= chance)
        {
            foreach (Trap trap in onChanceTraps)
            {
                trap.Activate();
            }
        }
    }
}
