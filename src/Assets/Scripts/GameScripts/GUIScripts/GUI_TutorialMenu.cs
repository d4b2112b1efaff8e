/*
 * Shows the character tutorial panel for either keyboard and mouse or gamepad, chosen from
 * Rewired's last active controller each time the menu is enabled. The chosen panel slides in from
 * the side while it fades up. Start computes the slide positions, plays the slide on both panels,
 * and fills the title and passive text from the current player selection using I2 localization
 * strings. Enabling and disabling the menu play the open and close click sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;
using Rewired;

namespace WitchThief
{
    public class GUI_TutorialMenu : GUIBehaviour
    {
        public Text characterTitleValue;
        public Text passiveValue;

        public GameObject pCPanel;
        public GameObject xBoxPanel;

        /// <summary>
        /// Horizontal distance, in anchored-position units, from which the panels slide in to x =
        /// 0.
        /// </summary>
        public float slideOffset;

        private Vector3 slideStartPos;
        private Vector3 slideEndPos;

        private Controller activeController;

        void OnEnable()
        {
            // Read on every enable, so the panel shown follows whichever device was used last.
            activeController = ReInput.controllers.GetLastActiveController();

            audioController.PlaySFX(audioController.uiMenuClick, 0.05f);

            // Turn off stuff to "reset the menu"
            if (!pCPanel.activeInHierarchy && !xBoxPanel.activeInHierarchy)
            {
                // Assume unset
                pCPanel.SetActive(true);
                xBoxPanel.SetActive(false);
            }

            // Turn on PC or XBOX stuff dependent on last input
            if(activeController != null)
            {
                // Keyboard and joystick show their panel with a slide, mouse switches to the PC
                // panel without one, and any other type leaves the panels as they are.
                switch (activeController.type)
                {
                    case ControllerType.Keyboard:
                        pCPanel.SetActive(true);
                        xBoxPanel.SetActive(false);
                        StartCoroutine(SlideIn(pCPanel.GetComponent<CanvasGroup>(), slideStartPos, slideEndPos));
                        break;
                    case ControllerType.Mouse:
                        pCPanel.SetActive(true);
                        xBoxPanel.SetActive(false);
                        break;
                    case ControllerType.Joystick:
                        pCPanel.SetActive(false);
                        xBoxPanel.SetActive(true);
                        StartCoroutine(SlideIn(xBoxPanel.GetComponent<CanvasGroup>(), slideStartPos, slideEndPos));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With no controller recorded yet, the PC panel is the default.
                pCPanel.SetActive(true);
                xBoxPanel.SetActive(false);
                StartCoroutine(SlideIn(pCPanel.GetComponent<CanvasGroup>(), slideStartPos, slideEndPos));
            }
        }

        void OnDisable()
        {
            audioController.PlaySFX(audioController.uiMenuNegativeClick, 0.05f);
        }

        void Start()
        {
            // The slide ends at anchored position (0, 0, 0) and starts slideOffset along x from
            // it.
            slideStartPos = Vector3.zero;
            slideEndPos = Vector3.zero;
            slideStartPos.x += slideOffset;
            StartCoroutine(SlideIn(pCPanel.GetComponent<CanvasGroup>(), slideStartPos, slideEndPos));
            StartCoroutine(SlideIn(xBoxPanel.GetComponent<CanvasGroup>(), slideStartPos, slideEndPos));

            // Set first as a fallback; each known character below overwrites it with a localized
            // subtitle, and only an unmatched selection keeps the entity name.
            characterTitleValue.text = thePlayer.entityName;

            if (currentPlayerSelection == PlayerSelection.Witch)
            {
                characterTitleValue.text = ScriptLocalization.NAMES.WitchSubtitle;
                passiveValue.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_PASSIVE_Witch;
            }
            else if (currentPlayerSelection == PlayerSelection.Wizard)
            {
                characterTitleValue.text = ScriptLocalization.NAMES.WizardSubtitle;
                passiveValue.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_PASSIVE_Wizard;
            }
            else if (currentPlayerSelection == PlayerSelection.SwordMaiden)
            {
                characterTitleValue.text = ScriptLocalization.NAMES.SwordMaidenSubtitle;
                passiveValue.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_PASSIVE_SwordMaiden;
            }
            else if (currentPlayerSelection == PlayerSelection.DollMaker)
            {
                characterTitleValue.text = ScriptLocalization.NAMES.DollMakerSubtitle;
                passiveValue.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_PASSIVE_DollMaker;
            }
            else
            {
                // Literal text for an unmatched selection; it is not localized.
                passiveValue.text = "No Passive";
            }
        }

        /// <summary>
        /// Places the panel at startPos with alpha 0, then runs the fade alongside the move at lerp
        /// speed 2.5, waiting only for the move to finish.
        /// </summary>
        IEnumerator SlideIn(CanvasGroup targetPanel, Vector3 startPos, Vector3 endPos)
        {
            targetPanel.alpha = 0.0f;
            targetPanel.GetComponent<RectTransform>().anchoredPosition = startPos;

            // Not yielded on, so the fade may still be running when SlideIn ends.
            StartCoroutine(PanelFade(targetPanel, 1f, 1f));
            yield return StartCoroutine(LerpAnchoredPosition(targetPanel.GetComponent<RectTransform>(), endPos, 2.5f));

            if (debugThis)
            {
                Debug.Log("Display title, first movement completed.");
            }
            
            yield return null;
        }
    }

}
