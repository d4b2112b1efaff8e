/*
 * Forces any tutorial popup off when an object tagged Player enters this trigger, and logs an
 * error at start if the object has no collider, since trigger callbacks need one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WitchThief
{
    public class TutorialZoneForceOff : WitchThiefBehaviour
    {
        // Use this for initialization
        void Start()
        {
            if (!transform.GetComponent<Collider>())
            {
                Debug.LogError("No collider attached to this zone. All zones need a collider.");
            }
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Player"))
            {
                guiManager.gameUI.ForceTutOff();
            }
        }
    }
}
