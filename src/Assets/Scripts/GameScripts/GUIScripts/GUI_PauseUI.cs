/*
 * Pause menu page. Each time it is shown, it closes the options page and puts the selection and
 * cursor highlight on the resume button. Resume puts the player and the game back to playing and
 * has guiManager refresh the pages, which deactivates this page. Options opens the options page on
 * top of it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WitchThief
{
    public class GUI_PauseUI : GUIBehaviour
    {
        public Button resumeButton;
        public Button optionsButton;

        [Tooltip("The in-game options page (GUI_Options with inGameUI ticked).")]
        public GUI_Options optionsUI;

        //================================================================================
        void Start()
        {
            // Listeners are added once in Start rather than in OnEnable, so showing the page again
            // does not stack duplicate handlers.
            resumeButton.onClick.AddListener(ResumeClick);
            optionsButton.onClick.AddListener(OptionsClick);
        }

        //================================================================================
        void OnEnable()
        {
            optionsUI.gameObject.SetActive(false);

            selection = resumeButton.gameObject;
            if (selection != null)
            {
                // UICursorHighlight then keeps the highlight at the button's local origin.
                uiCursorHighlight.transform.parent = selection.transform;
            }
        }

        #region * Button Event Functions *
        //================================================================================
        void ResumeClick()
        {
            BaseButtonClick();

            // The states are set before GameStateChange, because that call hides this page only
            // once currentState is no longer Paused.
            thePlayer.currentPlayerState = Player.playerState.Playing;
            currentState = gameState.Playing;
            guiManager.GameStateChange();
        }

        //================================================================================
        void OptionsClick()
        {
            BaseButtonClick();
            optionsUI.gameObject.SetActive(true);
        }
        #endregion
    }
}
