/*
 * Inspector tool that, when forceState is ticked, writes forcedState into the shared currentState
 * and notifies guiManager. It also copies the live state into activeState every LateUpdate.
 */
using UnityEngine;
using WitchThief;

namespace WitchThief
{
    public class GameStateSetter : WitchThiefBehaviour
    {
        [Header("Tick to activate state forcer.")]
        public bool forceState;
        [Header("Change this to force the current state to change.")]
        public WitchThiefBehaviour.gameState forcedState;
        [Header("This reflects the current state. Don't change this manually.")]
        public WitchThiefBehaviour.gameState activeState;

        void LateUpdate()
        {
            if (forceState)
            {
                currentState = forcedState;
                guiManager.GameStateChange();
                // Clearing the flag makes each tick apply only once.
                forceState = false;
            }

            activeState = currentState;
        }
    }
}
