/*
 * Opens a door animator when objects tagged Enemy enter this trigger and closes it after they have
 * left, using beingUsed as a count of enemies inside. Each entry sends the Open trigger and
 * increments the count; each exit decrements it and sends Close once it reaches zero or below.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WitchThief
{
    public class EnemyDoorZone : WitchThiefBehaviour
    {
        [Tooltip("The door object animator, will be told to open and close.")]
        public Animator doorAnim;

        [Tooltip("How long after opening will it wait before closing again.")]
        public float holdOpenDuration;
        float openedTime;
        int beingUsed;

        /// <summary>
        /// Runs when the component is added or reset in the editor. It adds a Rigidbody if none
        /// exists, then makes rb kinematic with gravity off, so the zone raises trigger events
        /// without being moved by physics.
        /// </summary>
        void Reset()
        {
            if (transform.GetComponent<Rigidbody>() == null)
            {
                gameObject.AddComponent<Rigidbody>();
            }
            rb.useGravity = false;
            rb.isKinematic = true;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Enemy"))
            {
                if (debugThis) Debug.Log("Open enemy door");
                doorAnim.SetTrigger("Open");
                beingUsed++;
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Enemy"))
            {
                beingUsed--;
                if (beingUsed <= 0)
                {
                    if (debugThis) Debug.Log("Close enemy door");
                    doorAnim.SetTrigger("Close");
                }
            }
        }
    }
}
