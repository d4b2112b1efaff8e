/*
 * Counts activations like inserted keys and fires its target traps once the count reaches
 * activateState, while deactivations lower the count again. Dropping to exactly one below the
 * threshold sends the reverse call to the targets. deactivateInstead swaps which call each
 * direction sends.
 */
using UnityEngine;

public class MultiKeySwitch : Trap
{
    public int currentState;
    public int activateState;

    public Trap[] traps;

    public bool deactivateInstead;
    public bool oneTime;
    private bool activatedOnce = false;

    public bool debugThis;

    public override void Activate ()
    {
        currentState++;
        if(debugThis)
            Debug.Log(name + " activated, currentState is now " + currentState, this);
        // Every activation at or above the threshold fires the targets again. E.g. with
        // activateState 2, the second and third activations both fire unless oneTime has set
        // activatedOnce.
        if (currentState >= activateState)
        {
            if (!activatedOnce)
            {
                foreach (Trap trap in traps)
                {
                    if (deactivateInstead)
                    {
                        trap.Deactivate();
                    }
                    else
                    {
                        trap.Activate();
                    }
                }
                if (oneTime)
                {
                    activatedOnce = true;
                }
            }
        }
    }

    public override void Deactivate()
    {
        currentState--;
        if (debugThis)
            Debug.Log(name + " deactivated, currentState is now " + currentState, this);
        // Only the exact drop from the threshold to one below reverses the targets; further drops
        // do nothing, and activatedOnce is not consulted here.
        if (currentState == activateState - 1)
        {
            foreach (Trap trap in traps)
            {
                if (deactivateInstead)
                {
                    trap.Activate();
                }
                else
                {
                    trap.Deactivate();
                }
            }
        }
    }
}
