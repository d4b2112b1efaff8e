/*
 * Turns gravity on or off on a target's Rigidbody when activated, optionally picking the target as
 * the first collider within 0.05 units of this trap. Deactivate does nothing.
 */
using UnityEngine;

public class RigidBodyManipulationTrap : Trap
{
    public Transform targetObject;
    public bool useGravity;

    public bool getTargetDynamically;

    public override void Activate()
    {
        if (getTargetDynamically)
            GetTarget();

        if (!useGravity)
        {
            // The Rigidbody is looked up on the target object itself, not on its parents.
            targetObject.GetComponent<Rigidbody>().useGravity = false;
        }
        else if (useGravity)
        {
            targetObject.GetComponent<Rigidbody>().useGravity = true;
        }
    }

    public override void Deactivate()
    {
        
    }

    void GetTarget()
    {
        Collider[] hits = Physics.OverlapSphere(transform.position, 0.05f);
        // With nothing in range, the previously assigned target is kept.
        if (hits.Length == 0)
        {
            return;
        }
        targetObject = hits[0].transform;
    }
}
