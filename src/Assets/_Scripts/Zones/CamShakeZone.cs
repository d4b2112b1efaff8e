/*
 * Shakes the camera, with the set duration, frequency and violence, each time an object tagged
 * Player enters the trigger.
 */
using UnityEngine;

using WitchThief;

namespace WitchThief
{
    public class CamShakeZone : WitchThiefBehaviour
    {
        public float shakeDuration = 2.0f;
        public float shakeFrequency = 0.08f;
        public float shakeViolence = 0.25f;


        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                camRig.CamShake(shakeDuration, shakeFrequency, shakeViolence);
            }
        }

    }
}
