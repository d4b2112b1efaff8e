/*
 * Forwards activation or deactivation to a list of traps after a delay, and deactivateTraps turns
 * activations into delayed deactivations. An empty list is filled in Awake from child traps,
 * leaving this component out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JetBrains.Annotations;

[AddComponentMenu("Warden/Trap/Trap Delayer")]
public class TrapDelayer : Trap
{
    public float delay = 1f;
    public bool deactivateTraps;

    [Header("Leave blank to auto-fill with children [DO NOT USE]")]
    public List<Trap> traps;

    void Awake ()
    {
        if (traps.Count == 0)
        {
            traps.AddRange(GetComponentsInChildren<Trap>());
            // GetComponentsInChildren also returns components on this object, so this trap is
            // removed to keep it from calling itself.
            traps.Remove(this);
            if (traps.Count > 0)
            {
                Debug.LogWarning(transform.name + " TrapDelayer is auto filling, please fill manually", this);
            }
        }
    }

    public override void Activate()
    {
        if (deactivateTraps)
        {
            // Every call schedules its own Invoke, so several activations within the delay all
            // forward later; the base Activate is not called here.
            Invoke("DeactivateTraps", delay);
        }
        else
        {
            Invoke("ActivateTraps", delay);
        }
    }

    [UsedImplicitly]
    void ActivateTraps ()
    {
        foreach (Trap trap in traps)
        {
            // Destroyed or empty entries are skipped by Unity's null test.
            if(trap)
                trap.Activate();
        }
    }

    public override void Deactivate ()
    {
        Invoke("DeactivateTraps", delay);
    }
    [UsedImplicitly]
    void DeactivateTraps ()
    {
        foreach (Trap trap in traps)
        {
            if (trap)
                trap.Deactivate();
        }
    }
    
    [ContextMenu("Fill With Child Traps")]
    [UsedImplicitly]
    void FillWithChildren()
    {
        // Except skips traps already in the list, and this component is removed afterward because
        // it appears in its own results.
        traps.AddRange(GetComponentsInChildren<Trap>().Except(traps));
        traps.Remove(this);
    }
}
