/*
 * Moves an object onto a target transform's world position, and optionally its rotation, each time
 * it is activated.
 */
using UnityEngine;

public class TeleportObjectTrap : Trap {

    [Header("Select one")]
    public GameObject objectToTeleport;

    [Header("Select one")]
    public Transform toThisPosition;

    [Tooltip("This will rotate the object to the target rotation")]
    public bool rotateTeleport;


    public override void Activate()
    {
        base.Activate();
        // Both references must be set; if either is missing, nothing is moved.
        if (objectToTeleport && toThisPosition)
        {
            objectToTeleport.transform.position = toThisPosition.position;

            if (rotateTeleport)
            {
                // Only position and rotation are copied; scale is left as it was.
                objectToTeleport.transform.rotation = toThisPosition.transform.rotation;
            }
        }
    }
}
