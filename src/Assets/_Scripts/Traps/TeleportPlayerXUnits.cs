/*
 * Moves the player, the camera rig position, the camera look-at offset and the camera pivot by the
 * same vector, teleportDirection times teleportDistance, so all of them keep their relative
 * placement.
 */
using UnityEngine;
using WitchThief;

public class TeleportPlayerXUnits : Trap
{
    public Vector3 teleportDirection;
    public float teleportDistance;
    private Vector3 newPos;
    public override void Activate()
    {
        base.Activate();

        //Change Player Pos
        newPos = WitchThiefBehaviour.thePlayer.pos;
        // teleportDirection is not normalised: a direction of (2,0,0) with a distance of 3 moves
        // everything 6 units along x.
        newPos += teleportDirection * teleportDistance;
        WitchThiefBehaviour.thePlayer.pos = newPos;

        //Change CamRig Pos
        newPos = WitchThiefBehaviour.camRig.pos;
        newPos += teleportDirection * teleportDistance;
        WitchThiefBehaviour.camRig.pos = newPos;

        //Change Cam Offset
        newPos = WitchThiefBehaviour.camRig.cameraLookAtOffset;
        newPos += teleportDirection * teleportDistance;
        WitchThiefBehaviour.camRig.cameraLookAtOffset = newPos;

        //Change Cam Pivot Pos
        newPos = WitchThiefBehaviour.camRig.cameraPivot.transform.position;
        newPos += teleportDirection * teleportDistance;
        WitchThiefBehaviour.camRig.cameraPivot.transform.position = newPos;
        // The stored previous-frame pivot position is set to the new position, so it is shifted
        // along with the pivot.
        WitchThiefBehaviour.camRig.cameraPivotPosLastFrame = WitchThiefBehaviour.camRig.cameraPivot.transform.position;


    }

}
