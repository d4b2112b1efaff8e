using UnityEngine;
using UnityEngine.Events;

namespace WitchThief
{
    /// <summary>
    /// A spinning emitter that will spawn emissions on the Y axis.
    /// </summary>
	public class Emitter_Rotating : Emitter
    {

        [Header("Rotating Emitter Variables")]
        [Tooltip("This will mostly be 1. This handles how many bullets are emitted per rotation tick")]
        public int emitAmount = 1;

        [Tooltip("An offset to its start rotation.")]
        public float startRotationOffset;

        [Tooltip("In DEGREES, how many degrees to wait before emitting another bullet.")]
        public float emitFrequency = 5;

        [Tooltip("How quickly to rotate. Rotates on Y axis.")]
        public float rotationSpeed = 1;

        [Tooltip("The maximum rotation allowed before stopping.")]
        public float maxRotation = 360;

        [Tooltip("Should it rotate back the way it came.")]
        public bool pingPong;

        private bool goingForwards = true;

        private bool rotating = true;

        private Vector3 tempRot;

        private Vector3 oldRot;

        private Quaternion tempQuat;

        public override void Start()
        {
            base.Start();
            //This sequence of code ensures a start offset when spawning the emitter.
            tempRot = transform.localRotation.eulerAngles;
            oldRot = transform.localRotation.eulerAngles;
            // The offset goes into tempRot but not oldRot. An offset of at least the emit step
            // fires a bullet on the first frame.
            if (startRotationOffset != 0)
            {
                tempRot.y += startRotationOffset;
            }
            tempQuat = Quaternion.Euler(tempRot);
        }

        void Update()
        {
            //Checks the state that its in and will rotate it
            if (rotating){

                if (goingForwards)
                {
                    // rotationSpeed is in degrees per second of game time.
                    tempRot.y += Time.deltaTime * WitchThiefBehaviour.gameTimeScalar * rotationSpeed;
                    // The limits are absolute yaw values, not relative to the start. Ping-pong
                    // with maxRotation 360 sweeps from 360 down to -360.
                    if (tempRot.y >= maxRotation)
                    {
                        if (pingPong)
                        {
                            goingForwards = false;
                        }
                        else
                        {
                            // Once stopped, yaw no longer changes, so no further bullets are
                            // emitted.
                            rotating = false;
                        }
                    }
                } 
                else if (!goingForwards)
                {
                    tempRot.y += -(Time.deltaTime * WitchThiefBehaviour.gameTimeScalar) * rotationSpeed;
                    if (tempRot.y <= -maxRotation)
                    {
                        if (pingPong)
                        {
                            goingForwards = true;
                        }
                        else
                        {
                            rotating = false;
                        }
                    }
                }

            }

            //This will rotate the emitter. I had to break the euler up like this as when using transform.eulerAngles it would compact into the 0-360 constantly. 
            tempQuat = Quaternion.Euler(tempRot);
            // The local Euler value is applied as the world rotation.
            transform.rotation = tempQuat;

            //If the rotation is different enough to last time, emit a new bullet.
            if (Mathf.Abs(tempRot.y - oldRot.y) >= emitFrequency/WitchThiefBehaviour.currentDiffBulletEmit)
            {
                // emitFrequency 5 with difficulty 1 fires one bullet per 5 degrees turned. At most
                // one fires per frame.
                Emit(pos, rot);
                oldRot = tempRot;
            }

        }
    }
}
