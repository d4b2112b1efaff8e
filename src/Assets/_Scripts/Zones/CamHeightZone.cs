/*
 * Trigger volume that, while the player is inside, sets the camera rig to a custom ground offset,
 * speed, offset modifier and look direction, and turns the custom mode off again when the player
 * leaves.
 */
using UnityEngine;
using WitchThief;

namespace WitchThief
{
    public class CamHeightZone : WitchThiefBehaviour
    {
        public Vector3 lookDir;
        public bool useForward;
        public float customHeight = 15;
        public float enterSpeed = 0.4f;
        public float customCamOffsetModifier = 2;

        private void Start()
        {
            if(useForward)
            {
                // With useForward, the inspector lookDir is replaced once, at Start, by fwd; later
                // rotation of the zone does not update it.
                lookDir = fwd;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if(other.CompareTag("Player"))
            {
                camRig.groundOffsetCustom = true;
                camRig.groundOffsetCustomSpeed = enterSpeed;
                camRig.groundOffsetCustomZone = customHeight;
                camRig.camOffsetCustomMod = customCamOffsetModifier;
                camRig.camOffsetCustomDir = lookDir;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                camRig.groundOffsetCustom = false;
                // On exit the ground offset target becomes 5 and the custom height and modifier
                // are zeroed, but camOffsetCustomDir keeps the zone's direction.
                camRig.groundOffsetTarget = 5;
                camRig.groundOffsetCustomZone = 0;
                camRig.camOffsetCustomMod = 0;
            }
        }
    }
}
