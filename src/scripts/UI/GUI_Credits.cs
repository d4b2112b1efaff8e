/*
 * Credits page with one button, wired once in Start, that plays the base click and fades back to
 * the main page with its play button selected; unlike the character screen, it leaves the menu
 * camera where it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WitchThief {

    public class GUI_Credits : GUIBehaviour {

        public Button backButton;

        //================================================================================
        private void Start() {
            backButton.onClick.AddListener(backButtonClick);
        }

        //================================================================================
        void backButtonClick() {

            BaseButtonClick();
            menuManager.GoToPage(menuManager.guiMainMenu.gameObject, gameObject, menuManager.guiMainMenu.play.gameObject);
        }
    }
}
