/*
 * Turns this object about its local up axis by rotationAmount degrees on activation and back by
 * the same amount on deactivation.
 */
using UnityEngine;

[AddComponentMenu("Warden/Trap/Rotating Platform")]
public class RotatingPlatform : Trap
{
    public float rotationAmount;
    public float targetRotation;

    public override void Activate()
    {
        targetRotation = rotationAmount;
        // Each call rotates from the current orientation, so two activations in a row turn it
        // twice.
        transform.Rotate(Vector3.up, targetRotation);
    }

    public override void Deactivate()
    {
        targetRotation = -rotationAmount;
        transform.Rotate(Vector3.up, targetRotation);
    }
}
