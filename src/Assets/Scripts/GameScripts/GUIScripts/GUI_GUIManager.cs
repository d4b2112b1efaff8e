/*
 * Routes the game state to the UI pages. GameStateChange reads the inherited currentState and
 * currentLives, then shows or hides the HUD, the pause, tutorial and screenshot pages, starts or
 * stops the died and game over screens, and begins the stage complete sequence. Callers set
 * currentState first and then call it, as the pause menu's resume button does. Awake registers
 * this instance as guiManager so other behaviours can reach it. The curtain coroutines fade
 * gameCurtain through PanelFadeLinear, and FadeCurtainAuto also switches the curtain on and off.
 */
using System.Collections;
using UnityEngine;

namespace WitchThief
{
    public class GUI_GUIManager : GUIBehaviour
    {
        [Header("Pages")]
        public GUI_GameUI gameUI;
        public GUI_PauseUI pauseUI;
        public GUI_ScreenshotUI screenshotUI;
        public GUI_TutorialMenu tutorialUI;
        public GUI_DiedUI diedUI;
        public GUI_GameOverUI gameOverUI;
        public GUI_StageCompleteV2 stageCompleteUI;

        [Header("Curtain")]
        public CanvasGroup gameCurtain;

        [Tooltip("Hides the HUD. Toggled by the debug key.")]
        public bool hideUI;

        //================================================================================
        void Awake()
        {
            guiManager = this;
        }

        #region * Game State *
        //================================================================================
        // Shows the UI that belongs to the current game state
        public void GameStateChange()
        {
            // The HUD is hidden through its CanvasGroup alpha rather than SetActive, so its object
            // stays active. Both screenshot mode and the debug hideUI flag hide it.
            if (hideUI || currentState == gameState.Screenshot)
            {
                gameUI.GetComponent<CanvasGroup>().alpha = 0;
            }
            else
            {
                gameUI.GetComponent<CanvasGroup>().alpha = 1;
            }

            // Each of these pages is active only while the state matches, so leaving a state hides
            // its page on the same call.
            pauseUI.gameObject.SetActive(currentState == gameState.Paused);
            tutorialUI.gameObject.SetActive(currentState == gameState.Tutorial);
            screenshotUI.gameObject.SetActive(currentState == gameState.Screenshot);

            // Lives left choose the screen: with currentLives at 2 the died screen runs, and at 0
            // (or below) the game over screen runs.
            if (currentState == gameState.Dead)
            {
                if (currentLives > 0)
                {
                    diedUI.StartCoroutine(diedUI.TurnOnDiedScreen());
                }
                else
                {
                    gameOverUI.StartCoroutine(gameOverUI.TurnOnGameOverScreen());
                }
            }
            else
            {
                // Only a screen flagged UIActive is turned off. The flag is cleared before the
                // turn-off coroutine starts, so a later call outside the Dead state does not start
                // it again.
                if (diedUI.UIActive)
                {
                    diedUI.UIActive = false;
                    diedUI.StartCoroutine(diedUI.TurnOffDiedScreen());
                }
                if (gameOverUI.UIActive)
                {
                    gameOverUI.UIActive = false;
                    gameOverUI.StartCoroutine(gameOverUI.TurnOffGameOverScreen());
                }
            }

            // Runs after the pages above are set, so the HUD and the died and game over screens
            // are already settled when the sequence begins.
            if (currentState == gameState.StageComplete)
            {
                stageCompleteUI.StartStageComplete();
            }
        }
        #endregion

        #region * Curtain *
        //================================================================================
        // Fades the game curtain to alphaValue. The caller turns the curtain on and off.
        public IEnumerator FadeCurtain(float fadeSpeed, float alphaValue)
        {
            // Yielding on the started coroutine makes callers that yield on FadeCurtain resume
            // only once PanelFadeLinear has finished.
            yield return StartCoroutine(PanelFadeLinear(gameCurtain, alphaValue, fadeSpeed));
        }

        //================================================================================
        // Turns the game curtain on, fades it to alphaValue, and turns it off again once faded out.
        public IEnumerator FadeCurtainAuto(float fadeSpeed, float alphaValue)
        {
            // The curtain is activated before the fade, so a fade in from a hidden curtain is
            // visible.
            gameCurtain.gameObject.SetActive(true);

            yield return StartCoroutine(FadeCurtain(fadeSpeed, alphaValue));

            // Only a fade to 0 or below deactivates the curtain. A fade to 0.5, for example,
            // leaves it on.
            if (alphaValue <= 0)
            {
                gameCurtain.gameObject.SetActive(false);
            }
        }
        #endregion
    }
}
