/*
 * Shows one cutscene line on the dialogue panel and then hands control to the next. Each Dialogue
 * is a node linked to the next through nextLine. StartLine resets the tints and titles and starts
 * DialogueRoutine, which sets the speaker's title and both portraits, types the text and waits
 * until textConfirmed is set from outside. It then starts nextLine or, on the last node, calls
 * EndCutscene on currentCutscene. The chain therefore relies on Cutscene.BeginCutscene having set
 * currentCutscene before the last line finishes.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace WitchThief
{
    public class Dialogue : WitchThiefBehaviour
    {
        [Tooltip("The name of the speaker")]
        public string speakerTitle;
        [Tooltip("The line of dialogue to be spoken.")]
        [TextArea(8, 4)]
        public string dialogueLine;
        [Tooltip("The next line to say, leave blank if it's the last line")]
        public Dialogue nextLine;
        [Tooltip("The sprite for the actively speaking character")]
        public Sprite leftCharacterSprite, rightCharacterSprite;
        [Tooltip("Is the character on the left? If not, they are on the right.")]
        public bool speakingCharacterOnLeft;

        /// <summary>
        /// When true, speakerNameKey and dialogueKey are looked up under the NAMES/ and DIALOGUE/
        /// prefixes, and speakerTitle and dialogueLine are not used.
        /// </summary>
        public bool useLocalizationKey;
        public string dialogueKey;
        public string speakerNameKey;

        /// <summary>
        /// textComplete is set once typing ends; the routine then polls textConfirmed every frame
        /// before moving on.
        /// </summary>
        [HideInInspector]
        public bool textConfirmed, textComplete; 
        Color activeCharacterTint, otherCharacterTint;
        [Tooltip("How quickly each character is typed")]
        public float typeSpeed = 0.025f;


        public void StartLine()
        {
            activeCharacterTint = new Color(1, 1, 1, 1);
            // The non-speaking side is dimmed by halving its alpha rather than by darkening its
            // colour.
            otherCharacterTint = new Color(1, 1, 1, 0.5f);
            // Only the speaker's side gets a title below, so the other title stays blank.
            guiManager.gameUI.leftTitle.text = string.Empty;
            guiManager.gameUI.rightTitle.text = string.Empty;
            StartCoroutine(DialogueRoutine());
        }
        IEnumerator DialogueRoutine()
        {
            // Published for the duration of this line and cleared once the line is confirmed.
            currentDialogue = this;
            
            if (useLocalizationKey)
            {
                if (speakingCharacterOnLeft)
                {
                    guiManager.gameUI.leftTitle.text = ScriptLocalization.Get("NAMES/" + speakerNameKey);
                }
                else
                {
                    guiManager.gameUI.rightTitle.text = ScriptLocalization.Get("NAMES/" + speakerNameKey);
                }
            }
            else
            {
                if (speakingCharacterOnLeft)
                {
                    guiManager.gameUI.leftTitle.text = speakerTitle;
                }
                else
                {
                    guiManager.gameUI.rightTitle.text = speakerTitle;
                }
            }

            // A missing sprite clears the portrait and multiplies its colour by 0. That makes
            // every channel zero, alpha included, so the portrait stays invisible until a later
            // line assigns a tint again.
            if (leftCharacterSprite != null)
            {
                guiManager.gameUI.leftCharacter.sprite = leftCharacterSprite;
                
                if (speakingCharacterOnLeft)
                {
                    guiManager.gameUI.leftCharacter.color = activeCharacterTint;
                    guiManager.gameUI.leftTitle.color = activeCharacterTint;
                }
                else
                {
                    guiManager.gameUI.leftCharacter.color = otherCharacterTint;
                    guiManager.gameUI.leftTitle.color = otherCharacterTint;
                }
            }
            else
            {
                guiManager.gameUI.leftCharacter.sprite = null;
                guiManager.gameUI.leftCharacter.color *= 0;
            }

            if (rightCharacterSprite != null)
            {
                guiManager.gameUI.rightCharacter.sprite = rightCharacterSprite;
                if (speakingCharacterOnLeft)
                {
                    guiManager.gameUI.rightCharacter.color = otherCharacterTint;
                    guiManager.gameUI.rightTitle.color = otherCharacterTint;
                }
                else
                {
                    guiManager.gameUI.rightCharacter.color = activeCharacterTint;
                    guiManager.gameUI.rightTitle.color = activeCharacterTint;
                }
            }
            else
            {
                guiManager.gameUI.rightCharacter.sprite = null;
                guiManager.gameUI.rightCharacter.color *= 0;
            }
            
            if (useLocalizationKey)
            {
                // With an empty key nothing is typed, but the routine still marks the text
                // complete and waits for confirmation.
                if (dialogueKey.Length > 0)
                {
                    yield return StartCoroutine(typewriter(ScriptLocalization.Get("DIALOGUE/" + dialogueKey), typeSpeed));
                }
                else
                {
                    Debug.Log("NO DIALOGUE KEY SET!");
                }
            }
            else
            {
                yield return StartCoroutine(typewriter(dialogueLine, typeSpeed));
            }
            textComplete = true;
            while (!textConfirmed)
            {
                yield return null;
            }

            // Cleared before moving on, so currentDialogue is null until the next node's routine
            // sets it.
            currentDialogue = null;

            // The last node needs currentCutscene to be set; nextLine.StartLine runs the next
            // coroutine on that node's own object.
            if (nextLine == null)
            {
                currentCutscene.EndCutscene();
            }
            else
            {
                nextLine.StartLine();
            }

            yield return null;

        }
    }
}
