/*
 * Shows a localized tutorial popup while the player stands in this trigger and hides it on exit.
 * The prompt text and sprite are chosen from the name of the last active Rewired controller,
 * gamepad or PC.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WitchThief
{
    public class TutorialZone : WitchThiefBehaviour
    {
        public Sprite tutSpriteXbox;
        public Sprite tutSpritePC;
        public string promptKeyXbox = "GAMEPLAY/GAME_TUTXBBOX_PROMPT";
        public string promptKeyPC = "GAMEPLAY/GAME_TUTPC_PROMPT";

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
                if (rewiredInput.controllers.GetLastActiveController() != null)
                {
                    // A controller name containing a capital X selects the gamepad prompt.
                    // Otherwise, names containing Keyboard or Mouse select the PC prompt, and any
                    // other controller shows nothing.
                    if (rewiredInput.controllers.GetLastActiveController().name.Contains("X"))
                    {
                        // The prompt key is resolved through I2 Localization each time the player
                        // enters, so the text follows the language current at that moment.
                        guiManager.gameUI.DisplayTutPopout(I2.Loc.ScriptLocalization.Get(promptKeyXbox), tutSpriteXbox);
                    }
                    else if (rewiredInput.controllers.GetLastActiveController().name.Contains("Keyboard") || rewiredInput.controllers.GetLastActiveController().name.Contains("Mouse"))
                    {
                        guiManager.gameUI.DisplayTutPopout(I2.Loc.ScriptLocalization.Get(promptKeyPC), tutSpritePC);
                    }
                }
            }
        }

        void OnTriggerExit(Collider col)
        {
            if (col.CompareTag("Player"))
            {
                // Hiding runs on every player exit, whether or not a popup was shown on entry.
                guiManager.gameUI.HideTutPopout();
            }
        }
    }
}
