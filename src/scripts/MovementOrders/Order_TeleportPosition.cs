/*
 * Moves the target entity straight to teleportPosition, optionally copying its rotation, and
 * completes inside BeginOrder, so no coroutine runs and EndOrder only calls the base.
 */
using UnityEngine;

namespace WitchThief
{
    public class Order_TeleportPosition : Order
    {
        [SerializeField] [Tooltip("Teleport to this position")] Transform teleportPosition;
        [SerializeField] [Tooltip("Should we also rotate?")] bool rotateFacing;

        protected override void BeginOrder()
        {
            base.BeginOrder();
            if(debugThis)
                Debug.Log("Order: Teleport");

            targetEntity.pos = teleportPosition.position;

            if (rotateFacing)
                targetEntity.rot = teleportPosition.rotation;

            orderComplete = true;

            if (debugThis)
                Debug.Log("Order: Teleport Compeleted");
        }

        protected override void EndOrder()
        {
            
            base.EndOrder();
        }
    }

}
