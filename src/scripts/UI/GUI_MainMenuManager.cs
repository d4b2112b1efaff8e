/*
 * Central menu controller that the pages reach through menuManager: it holds every page, the
 * curtain used before a new game, and the menu camera with its two target views. GoToPage starts a
 * page-fade coroutine at pageFadeSpeed, and ChangeCamPos glides the camera toward a view,
 * replacing any glide still running.
 */
using UnityEngine;
using System.Collections;

namespace WitchThief {

    public class GUI_MainMenuManager : GUIBehaviour {

        [Header("Pages")]
        public GUI_MainPage guiMainMenu;
        public GUI_Options guiOptions;
        public GUI_Announcement guiAnnounce;
        public GUI_CharacterSelect guiCharacterSelect;
        public GUI_Stats guiStats;
        public GUI_Credits guiCredits;

        [Tooltip("Fades to black before a new game is loaded.")]
        public CanvasGroup curtain;

        [Tooltip("How fast the pages fade out and in.")]
        public float pageFadeSpeed = 4f;

        [Header("Camera")]
        public Transform menuCamera;
        public Transform camPosMainMenu;
        public Transform camPosCharacterSelect;
        public float camMoveSpeed = 3f;

        private IEnumerator camRoutine;

        //================================================================================
        void Awake() {
            // Set in Awake, which Unity runs before any Start, so the pages can use menuManager
            // from their Start and click handlers.
            menuManager = this;
        }

        #region * Page Functions *
        //================================================================================
        // Fades out the old page, fades in the new one and selects newSelection on it
        public void GoToPage(GameObject newPage, GameObject oldPage, GameObject newSelection) {
            StartCoroutine(ChangePagePanelFade(newPage, oldPage, pageFadeSpeed, newSelection));
        }

        //================================================================================
        // Moves the menu camera to the view of the given page
        public void ChangeCamPos(Const.GUI_Page page) {

            // Every page except CharacterSelect uses the main menu view.
            Transform target = camPosMainMenu;
            if (page == Const.GUI_Page.CharacterSelect) {
                target = camPosCharacterSelect;
            }

            // Stopping the running glide keeps two MoveCamera loops from pulling the camera toward
            // different targets; the IEnumerator is stored so this exact routine can be stopped
            // later.
            if (camRoutine != null) {
                StopCoroutine(camRoutine);
            }
            camRoutine = MoveCamera(target);
            StartCoroutine(camRoutine);
        }

        //================================================================================
        IEnumerator MoveCamera(Transform target) {

            // Each frame covers the fraction deltaTime * camMoveSpeed of the remaining gap. For
            // example, speed 3 at 1/60 s gives 0.05, so a 10-unit gap becomes 9.5, then 9.025. The
            // loop ends on position alone, after which both position and rotation snap to the
            // target.
            while (Vector3.Distance(menuCamera.position, target.position) > 0.01f) {
                menuCamera.position = Vector3.Lerp(menuCamera.position, target.position, Time.deltaTime * camMoveSpeed);
                menuCamera.rotation = Quaternion.Lerp(menuCamera.rotation, target.rotation, Time.deltaTime * camMoveSpeed);
                yield return null;
            }

            menuCamera.position = target.position;
            menuCamera.rotation = target.rotation;
            yield return null;
        }
        #endregion
    }
}
