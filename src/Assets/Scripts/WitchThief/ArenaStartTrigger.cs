/*
 * Starts the linked arena the first time a Player-tagged collider enters this trigger, then
 * ignores all later entries.
 */
using UnityEngine;

namespace WitchThief
{
    public class ArenaStartTrigger : MonoBehaviour
    {
        public ArenaManager targetArenaManager;

        /// <summary>
        /// Set once the arena starts and never reset.
        /// </summary>
        private bool fired;
        // Start is called before the first frame update
        void Start()
        {
            fired = false;
        }

        // OnTriggerEnter is called when the Collider other enters the trigger
        private void OnTriggerEnter(Collider triggerCollider)
        {
            // Entries from a collider at exactly the world origin, or during the first half second
            // of play, are ignored.
            if (triggerCollider.transform.position == Vector3.zero)
            {
                return;
            }

            if (Time.time <= 0.5f)
            {
                return;
            }

            if (!fired)
            {
                if (triggerCollider.CompareTag("Player"))
                {
                    Debug.Log("Arena Start Trigger fired!");
                    Debug.Log(triggerCollider.name);
                    targetArenaManager.StartArena();
                    fired = true;
                }
            }
        }
    }
}
