/*
 * Runs an event as a chain of steps, advancing one step per activation; each step enables and
 * disables objects and then activates or deactivates traps. Deactivation rewinds the chain so the
 * next activation runs the first step again.
 */
using System;
using UnityEngine;

public class TrapEventStepper : Trap
{
    [Tooltip("Add one step for each part of your event. Each time this trap is activated the next step in the chain will get processed.")]
    public Step[] steps;

    public bool debugThis;

    /// <summary>
    /// -1 means no step has run; Activate increments before use, so the first call runs step 0.
    /// </summary>
    int index = -1;

    public override void Activate ()
    {
        base.Activate();
        index++;

        // Past the last step, activations keep raising index but do nothing until a deactivation
        // resets it.
        if (index < steps.Length)
        {
            DoStep();
        }
    }

    public override void Deactivate ()
    {
        base.Deactivate();
        index = -1;
    }

    void DoStep ()
    {
        Step step = steps[index];

        // Objects are switched before any traps fire, so those traps see this step's objects
        // already switched.
        foreach (GameObject g in step.objectsOn)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in step.objectsOff)
        {
            g.SetActive(false);
        }
        foreach (Trap trap in step.trapsActivate)
        {
            trap.Activate();
        }
        foreach (Trap trap in step.trapsDeactivate)
        {
            trap.Deactivate();
        }
    }

    [Serializable]
    public class Step
    {
        public string name;
        public Trap[] trapsActivate;
        public Trap[] trapsDeactivate;
        public GameObject[] objectsOn;
        public GameObject[] objectsOff;
    }
}
