/*
 * Starts the player's void-out when an object tagged Player enters this trigger; the debug log
 * reports it as a completed stage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WitchThief
{
    public class VoidOutZone : WitchThiefBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        void OnTriggerEnter(Collider hitCol)
        {
            if (hitCol.CompareTag("Player"))
            {
                if (debugThis) Debug.Log("Stage completed!");
                // Reading thePlayer asks metaGameContainer to spawn a player when none is stored.
                thePlayer.VoidOutStart();
            }
        }
    }
}
