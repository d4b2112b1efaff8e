/*
 * Fans activation and deactivation out to a list of traps. cannotDeactivate blocks forwarded
 * deactivations, and alwaysActivate turns a deactivation into an activation.
 */
using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;
[AddComponentMenu("Warden/Trap/Trap Splitter")]
public class TrapSplitter : Trap
{
    [Tooltip("If Ticked, will prevent ANY deactivation triggers passing through.")]
    public bool cannotDeactivate;
    [Tooltip("Will call an activation instead of a deactivation.")]
    public bool alwaysActivate;

    public List<Trap> traps;

    public override void Activate()
    {
        base.Activate();
        foreach (Trap trap in traps)
        {
            trap.Activate();
        }
    }

    public override void Deactivate()
    {
        if (alwaysActivate)
        {
            // With alwaysActivate set, cannotDeactivate has no effect, because the call is
            // rerouted before that flag is checked.
            Activate();
        }
        else
        {
            base.Deactivate();
            // The base call still clears this splitter's own flag even when forwarding is blocked.
            if (!cannotDeactivate)
            {
                foreach (Trap trap in traps)
                {
                    trap.Deactivate();
                }
            }
        }
    }

    [ContextMenu("Fill With Child Traps")]
    [UsedImplicitly]
    void FillWithChildren()
    {
        // GetComponentsInChildren also returns components on this object, and nothing already
        // listed is skipped.
        traps.AddRange(GetComponentsInChildren<Trap>());
    }
}
