/*
 * Plays a scripted exchange of dialogue lines, chosen by which playable character is selected, on
 * the game UI's dialogue panel with two portraits and two name titles. BeginConversation picks one
 * of the four DialogueLine arrays, puts the game into the cutscene state, publishes itself as
 * currentConversation and starts the first line. Each line runs as a coroutine: it types the
 * localized text, then waits until textConfirmed is set from outside this class. After that it
 * either starts the next line or calls EndConversation, which restores play and fires the optional
 * trap and fade. dialogueIndex and the two flags carry the state between these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WitchThief
{
    public class Conversation : WitchThiefBehaviour
    {
        [Tooltip("The trap triggered at the end of the conversation. Leave blank to do nothing.")]
        public Trap postConvoTrap;

        [Tooltip("This will tell the camera to look at this point instead of the default player point.")]
        public Transform customLookAtPoint;
        public bool canRepeat;

        public bool fadeToBlackAfter;
        /// <summary>
        /// Set by EndConversation; once it is true, BeginConversation returns at once unless
        /// canRepeat is also true.
        /// </summary>
        private bool completedOnce;

        /// <summary>
        /// Passed to typewriter after multiplying by each line's typeSpeedModifier; for example,
        /// 0.005 with a modifier of 2 gives 0.01.
        /// </summary>
        [Tooltip("The base speed of typing that will happen.")] public float typeSpeed = 0.005f;

        /// <summary>
        /// Only one of these arrays is played per conversation, picked by currentPlayerSelection,
        /// so each character can have a different script for the same trigger.
        /// </summary>
        public DialogueLine[] witchDialogue, wizardDialogue, swordMaidenDialogue, dollMakerDialogue;
        /// <summary>
        /// Holds a reference to the chosen array, not a copy; StartDialogueLine and
        /// DialogueLineRoutine both read from it.
        /// </summary>
        private DialogueLine[] activeCharacterDialogue;

        /// <summary>
        /// Handshake with input handled elsewhere: DialogueLineRoutine sets textComplete once
        /// typing ends and then polls textConfirmed every frame. Both flags are reset to false at
        /// the start of every line.
        /// </summary>
        [HideInInspector] public bool textConfirmed, textComplete;

        /// <summary>
        /// dialogueLines caches the chosen array's length when the conversation begins;
        /// dialogueIndex is the line being shown and starts at 0.
        /// </summary>
        private int dialogueLines, dialogueIndex;

        /// <summary>
        /// Reassigned by StartDialogueLine before every line and then applied by ChangeSprite to
        /// the portraits and titles.
        /// </summary>
        private Color activeCharacterTint, otherCharacterTint;
        private int fontSizeNormal, fontSizeSmall;

        public void BeginConversation()
        {
            //Exit this method if we are not allowed to repeat and have already completed this convo once.
            if (completedOnce && !canRepeat)
            {
                return;
            }

            if (debugThis)
            {
                Debug.Log("Cutscene is beginning");
            }

            // There is no else branch, so a selection other than these four leaves
            // activeCharacterDialogue as it was.
            if (currentPlayerSelection == PlayerSelection.Witch)
            {
                activeCharacterDialogue = witchDialogue;
            }
            else if (currentPlayerSelection == PlayerSelection.Wizard)
            {
                activeCharacterDialogue = wizardDialogue;
            }
            else if (currentPlayerSelection == PlayerSelection.SwordMaiden)
            {
                activeCharacterDialogue = swordMaidenDialogue;
            }
            else if (currentPlayerSelection == PlayerSelection.DollMaker)
            {
                activeCharacterDialogue = dollMakerDialogue;
            }

            // Cached so DialogueLineRoutine can tell when it has reached the last index.
            dialogueLines = activeCharacterDialogue.Length;

            // The panel is forced down before RaiseDialoguePanel is called below, so the raise
            // starts from the lowered panel rather than from whatever state the panel was left in.
            guiManager.gameUI.ForceDownDialoguePanel();

            // The Cutscene state and an inactive player hold gameplay while lines play. Unlike
            // Cutscene.BeginCutscene, gameTimeScalar is not changed here, though EndConversation
            // sets it to 1.
            currentState = gameState.Cutscene;
            thePlayer.currentPlayerState = Player.playerState.Inactive;
            guiManager.gameUI.RaiseDialoguePanel();
            // Stays published on the shared currentConversation field until EndConversation clears
            // it.
            currentConversation = this;

            dialogueIndex = 0;

            // The camera target is only overridden when one is assigned; EndConversation always
            // resets it to null.
            if (customLookAtPoint != null)
            {
                camRig.customLookAtPoint = customLookAtPoint;
            }

            // Needed even for an empty array, because StartDialogueLine then ends the conversation
            // immediately.
            StartDialogueLine();
        }

        void EndConversation()
        { 
            currentState = gameState.Playing;
            // Started on thePlayer rather than on this object, so the coroutine belongs to the
            // player's MonoBehaviour and not to this conversation.
            thePlayer.StartCoroutine(FreezeInput(0.25f));
            thePlayer.currentPlayerState = Player.playerState.Playing;
            gameTimeScalar = 1f;
            guiManager.gameUI.LowerDialoguePanel();
            currentConversation = null;

            // The trap fires only after the game state has been set back to Playing.
            if (postConvoTrap != null)
            {
                postConvoTrap.Activate();
            }

            // From here on, BeginConversation returns early unless canRepeat is true.
            completedOnce = true;
            camRig.customLookAtPoint = null;

            if (fadeToBlackAfter)
            {
                Debug.Log("Gentle black fade happening");
                // Runs on this object, so the fade stops if this object is deactivated or
                // destroyed.
                StartCoroutine(guiManager.FadeCurtainAuto(0.25f, 1f));
            }

            if (debugThis)
            {
                Debug.Log("Cutscene has finished.");
            }

        }

        void StartDialogueLine()
        {
            // These are the same constants on every line: the speaker gets full white at size 48,
            // and the other side gets mid grey at size 40.
            activeCharacterTint = new Color(1, 1, 1, 1);
            otherCharacterTint = new Color(0.5f, 0.5f, 0.5f, 1);
            fontSizeNormal = 48;
            fontSizeSmall = 40;
            

            // Both titles are blanked before ChangeSprite writes the new names.
            guiManager.gameUI.leftTitle.text = string.Empty;
            guiManager.gameUI.rightTitle.text = string.Empty;
            // Resetting both flags before the routine starts keeps a confirmation left over from
            // the previous line from skipping this one.
            textComplete = false;
            textConfirmed = false;

            // An empty array goes straight to EndConversation, so the panel is raised and lowered
            // without showing any text.
            if (activeCharacterDialogue.Length > 0)
            {
                StartCoroutine(DialogueLineRoutine());
            }
            else
            {
                EndConversation();
            }
        }

        IEnumerator DialogueLineRoutine()
        {
            // DialogueLine is a class, so myLine refers to the element stored in the array, and
            // any change to it persists.
            var myLine = activeCharacterDialogue[dialogueIndex];
            // This only logs; the line is still typed with whatever Get returned.
            if (I2.Loc.ScriptLocalization.Get("DIALOGUE/" + myLine.dialogueLineKey) == string.Empty ||
                I2.Loc.ScriptLocalization.Get("DIALOGUE/" + myLine.dialogueLineKey) == null)
            {
                Debug.Log("Missing Line: " + myLine.dialogueLineKey);
            }

            ChangeSprite(myLine);

            // Written back into the shared DialogueLine, so a zero or negative modifier is
            // permanently corrected to 1. Without this, a modifier of 0 would give a type speed of
            // 0.
            if (myLine.typeSpeedModifier <= 0)
            {
                myLine.typeSpeedModifier = 1;
            }

            // Waits for the whole typewriter coroutine to finish before the text is marked
            // complete.
            yield return StartCoroutine(typewriter(I2.Loc.ScriptLocalization.Get("DIALOGUE/" + myLine.dialogueLineKey),
                typeSpeed * myLine.typeSpeedModifier));
            textComplete = true;
            // Polled once per frame; this routine never sets textConfirmed itself.
            while (!textConfirmed)
            {
                yield return null;
            }

            // With three lines, indices 0 and 1 advance, and index 2 ends the conversation because
            // 2 is not less than 3 − 1.
            if (dialogueIndex < dialogueLines - 1)
            {
                dialogueIndex++;
                // StartDialogueLine launches a fresh DialogueLineRoutine; this one then runs to
                // its final yield and stops.
                StartDialogueLine();
            }
            else
            {
                EndConversation();
            }

            yield return null;
        }

        /// <summary>
        /// Sets tint, font size and scale for both sides from speakerOnLeft, then fills both name
        /// titles from the SpeakingCharacter values through the NAMES localization entries.
        /// </summary>
        void ChangeSprite(DialogueLine currentLine)
        {
            if (currentLine.speakerOnLeft)
            {
                guiManager.gameUI.leftCharacter.color = activeCharacterTint;
                guiManager.gameUI.rightCharacter.color = otherCharacterTint;
                guiManager.gameUI.rightTitle.color = otherCharacterTint;
                guiManager.gameUI.leftTitle.color = activeCharacterTint;
                guiManager.gameUI.rightTitle.fontSize = fontSizeSmall;
                guiManager.gameUI.leftTitle.fontSize = fontSizeNormal;

                guiManager.gameUI.leftCharacter.rectTransform.localScale = Vector3.one;
                // The negative X scale mirrors the right portrait, and the non-speaking side is
                // shrunk to 95%; for example, (-1,1,1)*0.95 gives (-0.95,0.95,0.95).
                guiManager.gameUI.rightCharacter.rectTransform.localScale = new Vector3(-1, 1, 1) * 0.95f;
            }
            else
            {
                guiManager.gameUI.leftCharacter.color = otherCharacterTint;
                guiManager.gameUI.rightCharacter.color = activeCharacterTint;
                guiManager.gameUI.rightTitle.color = activeCharacterTint;
                guiManager.gameUI.leftTitle.color = otherCharacterTint;
                guiManager.gameUI.rightTitle.fontSize = fontSizeNormal;
                guiManager.gameUI.leftTitle.fontSize = fontSizeSmall;

                guiManager.gameUI.leftCharacter.rectTransform.localScale = Vector3.one * 0.95f;
                // When the right side speaks, its portrait stays mirrored at full size and the
                // left portrait is shrunk instead.
                guiManager.gameUI.rightCharacter.rectTransform.localScale = new Vector3(-1, 1, 1);
            }

            // Each of the nine SpeakingCharacter values has a branch. GrimoireBook reads
            // NAMES/Grimoire and Angel reads NAMES/GunAngel, so for those two the enum name and
            // the key differ.
            if (currentLine.leftCharacter == DialogueLine.SpeakingCharacter.Witch)
            {
                guiManager.gameUI.leftTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/Witch");
            }
            else if (currentLine.leftCharacter == DialogueLine.SpeakingCharacter.Wizard)
            {
                guiManager.gameUI.leftTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/Wizard");
            }
            else if (currentLine.leftCharacter == DialogueLine.SpeakingCharacter.SwordMaiden)
            {
                guiManager.gameUI.leftTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/SwordMaiden");
            }
            else if (currentLine.leftCharacter == DialogueLine.SpeakingCharacter.GrimoireDoll)
            {
                guiManager.gameUI.leftTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/GrimoireDoll");
            }
            else if (currentLine.leftCharacter == DialogueLine.SpeakingCharacter.GrimoireBook)
            {
                guiManager.gameUI.leftTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/Grimoire");
            }
            else if (currentLine.leftCharacter == DialogueLine.SpeakingCharacter.ForestWolf)
            {
                guiManager.gameUI.leftTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/ForestWolf");
            }
            else if (currentLine.leftCharacter == DialogueLine.SpeakingCharacter.DollMaker)
            {
                guiManager.gameUI.leftTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/DollMaker");
            }
            else if (currentLine.leftCharacter == DialogueLine.SpeakingCharacter.Bishop)
            {
                guiManager.gameUI.leftTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/Bishop");
            } else if (currentLine.leftCharacter == DialogueLine.SpeakingCharacter.Angel)
            {
                guiManager.gameUI.leftTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/GunAngel");
            }
            // The left sprite is always replaced, even when the line's sprite is null.
            guiManager.gameUI.leftCharacter.sprite = currentLine.leftSpeakerSprite;

            // With no right speaker, the right portrait is made fully transparent, which overrides
            // the tint set above, and its sprite is left unchanged.
            if (currentLine.noSpeakerOnRight)
            {
                // If the left side is speaking, the right title is hidden entirely; if the right
                // side is speaking, its title shows "???" for an unnamed speaker.
                if (currentLine.speakerOnLeft)
                {
                    guiManager.gameUI.rightTitleBG.gameObject.SetActive(false);
                    guiManager.gameUI.rightTitle.text = string.Empty;
                }
                else
                {
                    guiManager.gameUI.rightTitleBG.gameObject.SetActive(true);
                    guiManager.gameUI.rightTitle.text = "???";
                }

                guiManager.gameUI.rightCharacter.color = Color.clear;
            }
            else
            {
                // Re-enabled because an earlier line with no right speaker may have hidden it.
                guiManager.gameUI.rightTitleBG.gameObject.SetActive(true);
                if (currentLine.rightCharacter == DialogueLine.SpeakingCharacter.Witch)
                {
                    guiManager.gameUI.rightTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/Witch");
                }
                else if (currentLine.rightCharacter == DialogueLine.SpeakingCharacter.Wizard)
                {
                    guiManager.gameUI.rightTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/Wizard");
                }
                else if (currentLine.rightCharacter == DialogueLine.SpeakingCharacter.SwordMaiden)
                {
                    guiManager.gameUI.rightTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/SwordMaiden");
                }
                else if (currentLine.rightCharacter == DialogueLine.SpeakingCharacter.GrimoireDoll)
                {
                    guiManager.gameUI.rightTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/GrimoireDoll");
                }
                else if (currentLine.rightCharacter == DialogueLine.SpeakingCharacter.GrimoireBook)
                {
                    guiManager.gameUI.rightTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/Grimoire");
                }
                else if (currentLine.rightCharacter == DialogueLine.SpeakingCharacter.ForestWolf)
                {
                    guiManager.gameUI.rightTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/ForestWolf");
                }
                else if (currentLine.rightCharacter == DialogueLine.SpeakingCharacter.DollMaker)
                {
                    guiManager.gameUI.rightTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/DollMaker");
                }
                else if (currentLine.rightCharacter == DialogueLine.SpeakingCharacter.Bishop)
                {
                    guiManager.gameUI.rightTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/Bishop");
                }else if (currentLine.rightCharacter == DialogueLine.SpeakingCharacter.Angel)
                {
                    guiManager.gameUI.rightTitle.text = I2.Loc.ScriptLocalization.Get("NAMES/GunAngel");
                }

                guiManager.gameUI.rightCharacter.sprite = currentLine.rightSpeakerSprite;
            }
        }
    }

    /// <summary>
    /// Serializable so the DialogueLine arrays on Conversation can be edited in the Unity
    /// Inspector.
    /// </summary>
    [System.Serializable]
    public class DialogueLine
    {
        [Header("Dialogue Line")]
        public bool speakerOnLeft;
        public bool noSpeakerOnRight;

        public SpeakingCharacter leftCharacter, rightCharacter;
        public Sprite leftSpeakerSprite, rightSpeakerSprite;
        /// <summary>
        /// Looked up with the DIALOGUE/ prefix added, so the key itself leaves that prefix out.
        /// </summary>
        public string dialogueLineKey;
        /// <summary>
        /// Multiplies Conversation.typeSpeed; a value of zero or below is replaced with 1 when the
        /// line plays.
        /// </summary>
        public float typeSpeedModifier = 1;

        /// <summary>
        /// Unity serializes enum fields by their integer value, so reordering or inserting members
        /// changes which character the saved lines refer to.
        /// </summary>
        public enum SpeakingCharacter
        {
            Witch,
            Wizard,
            ForestWolf,
            Angel, 
            SwordMaiden, 
            Bishop,
            DollMaker,
            GrimoireDoll,
            GrimoireBook,
        }
    }
}
