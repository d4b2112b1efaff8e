/*
 * Casts a ray forward from a chosen transform when activated and fires its traps if anything is
 * hit within rayDistance, or if nothing is hit when activateOnRayFail is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RayCheckTrap : Trap
{
    [Tooltip("The distance the ray will check.")]
    [Range(0, 100)]
    public float rayDistance;

    [Tooltip("Flips the traps to only activate if the ray fails")]
    public bool activateOnRayFail;

    [Tooltip("The traps that will fire if the ray succeeds")]
    public Trap[] traps;

    [Tooltip("The transform to cast the ray from. Casts along Z")]
    public Transform OutputTransform;

    public bool debugThis;

    public override void Activate()
    {
        base.Activate();
        // Falls back to this object's transform and keeps that assignment for later activations.
        if (OutputTransform == null)
        {
            OutputTransform = transform;
        }
        // The ray runs along the transform's local Z axis and uses the default raycast layer mask.
        if (Physics.Raycast(OutputTransform.position, OutputTransform.forward, rayDistance))
        {
            if (debugThis)
                Debug.Log("Ray trap has hit something.");
            if (!activateOnRayFail)
                foreach (Trap trap in traps)
                {
                    trap.Activate();
                }
        }
        else
        {
            if (debugThis)
                Debug.Log("Ray trap has hit nothing.");
            if (activateOnRayFail)
                foreach (Trap trap in traps)
                {
                    trap.Activate();
                }
        }
    }
}
