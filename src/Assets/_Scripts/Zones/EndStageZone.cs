/*
 * Trigger volume that completes the stage when the player enters. It sets the shared state to
 * StageComplete, tells the GUI manager, and starts easing gameTimeScalar down toward a near stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using WitchThief;

namespace WitchThief
{
    public class EndStageZone : WitchThiefBehaviour
    {

        /// <summary>
        /// Reset runs in the editor when the component is added; it gives the object a trigger box
        /// if it has no collider, and sets rb to kinematic without gravity.
        /// </summary>
        void Reset()
        {
            if (!transform.GetComponent<Collider>())
            {
                transform.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            }

            rb.isKinematic = true;
            rb.useGravity = false;
        }

        void Start()
        {
            if (!transform.GetComponent<Collider>())
            {
                Debug.LogError("No collider attached to this hurtzone. All hurtzones need a collider.");
            }
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.CompareTag("Player"))
            {
                if(debugThis)
                {
                    Debug.Log("Stage completed!");
                }
                currentState = gameState.StageComplete;
                guiManager.GameStateChange();
                StartCoroutine(SlowTime());
            }
        }

        IEnumerator SlowTime()
        {
            
            // Each frame, gameTimeScalar moves deltaTime*4 of the way toward 0.05, and the loop
            // stops once it falls below 0.1; from 1 at 60 fps that takes about 43 frames. The step
            // uses Time.deltaTime rather than the scalar, so the slowdown does not slow itself.
            // The 0.05 target has to stay below 0.1 or the loop never ends.
            while (gameTimeScalar >= 0.1f)
            {
                gameTimeScalar = Mathf.Lerp(gameTimeScalar, 0.05f, Time.deltaTime * 4);
                yield return null;
            }
            
            yield return null;
        }
    }
}
