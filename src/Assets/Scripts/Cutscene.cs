/*
 * Runs a chain of Dialogue objects as a pausing cutscene and restores play when the chain ends.
 * BeginCutscene enters the cutscene state, sets gameTimeScalar to 0, publishes itself as
 * currentCutscene and starts firstLine. The final Dialogue calls EndCutscene through
 * currentCutscene, which restores the state and time scale and fires the optional trap.
 */
using UnityEngine;

namespace WitchThief
{
    public class Cutscene : WitchThiefBehaviour
    {
        [Tooltip("This is the first line to be spoken.")]
        public Dialogue firstLine;
        [Tooltip("This is the delay for any animations that need to happen before the dialogue starts.")]
        public float speakingDelay;
        [Tooltip("The trap to activate when the cutscene is finished.")]
        public Trap completedCutsceneTrap;
        [Tooltip("If true, will allow the cutscene to activate multiple times, otherwise it cannot activate a second time.")]
        public bool canFireMultipleTimes;
        /// <summary>
        /// Set on the first successful BeginCutscene; it blocks later starts unless
        /// canFireMultipleTimes is true.
        /// </summary>
        bool hasFired;


        public void BeginCutscene()
        {
            if (!hasFired || canFireMultipleTimes)
            {
                if (debugThis)
                {
                    Debug.Log("Cutscene is beginning");
                }
                guiManager.gameUI.ForceDownDialoguePanel();
                // Set before the first line starts, so the block applies even if the cutscene
                // never reaches EndCutscene.
                hasFired = true;
                currentState = gameState.Cutscene;
                thePlayer.currentPlayerState = Player.playerState.Inactive;
                // A value of 0 halts timing that is scaled by gameTimeScalar, such as the
                // Emitter's anticipation countdown.
                gameTimeScalar = 0;
                guiManager.gameUI.RaiseDialoguePanel();
                currentCutscene = this;
                firstLine.StartLine();
            }
            else
            {
                if (debugThis)
                {
                    Debug.Log("The cutscene has already fired.");
                }
            }
        }

        public void EndCutscene()
        {
            currentState = gameState.Playing;
            thePlayer.currentPlayerState = Player.playerState.Playing;
            gameTimeScalar = 1;
            guiManager.gameUI.LowerDialoguePanel();
            currentCutscene = null;
            if (completedCutsceneTrap != null)
            {
                completedCutsceneTrap.Activate();
            }
            if (debugThis)
            {
                Debug.Log("Cutscene has finished.");
            }
        }

    }
}
