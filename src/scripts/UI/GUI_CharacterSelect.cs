/*
 * Drives the new-game screen: it picks a character, a difficulty and a stage, shows the localized
 * texts for each choice, and on Start fades the menu curtain in and then starts the game. Each
 * time the page is enabled, OnEnable reads unlock values from SaveSystem.saveFile to lock
 * characters and stages, relabels the buttons and resets the choice to Witch, Medium and the
 * forest. Start, which Unity runs after the first OnEnable, wires every button once. The character
 * goes straight into the static WitchThiefBehaviour.currentPlayerSelection, while difficulty and
 * stage stay in private fields until SetupNewGame hands them to StartNewGame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using I2.Loc;

namespace WitchThief {

    public class GUI_CharacterSelect : GUIBehaviour {

        public Text tv_Title;

        [Header("Characters")]
        public Button buttonWitch;
        public Button buttonWizard;
        public Button buttonSwordMaiden;
        public Button buttonDollMaker;

        /// <summary>
        /// Filled by SetCharacter with the chosen character's localized name, subtitle, spell,
        /// speed and passive texts.
        /// </summary>
        public Text tv_CharacterName;
        public Text tv_CharacterSubtitle;
        public Text tv_Spell;
        public Text tv_Speed;
        public Text tv_Passive;

        [Header("Difficulty")]
        public Button buttonChill;
        public Button buttonEasy;
        public Button buttonNormal;
        public Button buttonHard;
        public Button buttonInsane;

        /// <summary>
        /// Set by SetDifficulty to the blurb of the chosen difficulty.
        /// </summary>
        public Text tv_DifficultyBlurb;

        [Header("Stage")]
        public Button buttonStage01;
        public Button buttonStage02;
        public Button buttonStage03;
        public Button buttonStage04;
        public Button buttonStage05;

        /// <summary>
        /// Set by SetStage to the chosen stage's localized name, the same text the matching stage
        /// button carries as its label.
        /// </summary>
        public Text tv_StageName;

        [Header("Navigation")]
        public Button startButton;
        public Button backButton;

        /// <summary>
        /// Kept only until SetupNewGame passes it to StartNewGame; OnEnable resets it to Medium
        /// each time the page opens, so a choice does not survive leaving and reentering the page.
        /// </summary>
        private WitchThiefBehaviour.Difficulty selectedDifficulty = WitchThiefBehaviour.Difficulty.Medium;
        /// <summary>
        /// Stage key compared by exact string in SetStage and passed unchanged to StartNewGame; the
        /// five keys wired in Start must match the ones SetStage tests.
        /// </summary>
        private string selectedStage = "Stage01-Forest";

        //================================================================================
        private void Start() {
            // Listeners are added in Start, which runs once per component, so revisiting the page
            // does not stack duplicate handlers; each lambda captures a fixed enum value or stage
            // key.
            buttonWitch.onClick.AddListener(() => CharacterButtonClick(WitchThiefBehaviour.PlayerSelection.Witch));
            buttonWizard.onClick.AddListener(() => CharacterButtonClick(WitchThiefBehaviour.PlayerSelection.Wizard));
            buttonSwordMaiden.onClick.AddListener(() => CharacterButtonClick(WitchThiefBehaviour.PlayerSelection.SwordMaiden));
            buttonDollMaker.onClick.AddListener(() => CharacterButtonClick(WitchThiefBehaviour.PlayerSelection.DollMaker));

            // The Chill button maps to Difficulty.Passive and the Normal button to
            // Difficulty.Medium, so button names and enum names differ here.
            buttonChill.onClick.AddListener(() => DifficultyButtonClick(WitchThiefBehaviour.Difficulty.Passive));
            buttonEasy.onClick.AddListener(() => DifficultyButtonClick(WitchThiefBehaviour.Difficulty.Easy));
            buttonNormal.onClick.AddListener(() => DifficultyButtonClick(WitchThiefBehaviour.Difficulty.Medium));
            buttonHard.onClick.AddListener(() => DifficultyButtonClick(WitchThiefBehaviour.Difficulty.Hard));
            buttonInsane.onClick.AddListener(() => DifficultyButtonClick(WitchThiefBehaviour.Difficulty.Insane));

            // These strings must be spelled exactly as in SetStage, or the stage name label would
            // not change while the key would still reach StartNewGame.
            buttonStage01.onClick.AddListener(() => StageButtonClick("Stage01-Forest"));
            buttonStage02.onClick.AddListener(() => StageButtonClick("Stage02-CastleGrounds"));
            buttonStage03.onClick.AddListener(() => StageButtonClick("Stage03-Cathedral"));
            buttonStage04.onClick.AddListener(() => StageButtonClick("Stage04-Library"));
            buttonStage05.onClick.AddListener(() => StageButtonClick("Stage05-ThroneRoom"));

            startButton.onClick.AddListener(startButtonClick);
            backButton.onClick.AddListener(backButtonClick);
        }

        //================================================================================
        void OnEnable() {

            // OnEnable runs every time the page is shown, so labels, locks and the default choice
            // are rebuilt from the save file and the current language on each visit.
            tv_Title.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_TITLE;

            // Characters
            WitchThiefBehaviour.SwordMaidenUnlocked = SaveSystem.saveFile.SwordMaidenUnlocked == 1;
            // The save keeps unlocks as ints and only a value of exactly 1 counts as unlocked; the
            // result is copied into WitchThiefBehaviour's static flags before the buttons below
            // read them.
            WitchThiefBehaviour.DollMakerUnlocked = SaveSystem.saveFile.DollMakerUnlocked == 1;

            buttonWitch.GetComponentInChildren<Text>().text = ScriptLocalization.NAMES.Witch;
            buttonWizard.GetComponentInChildren<Text>().text = ScriptLocalization.NAMES.Wizard;

            // A locked character's button cannot be clicked and shows a clue text in place of the
            // name, so no click can select that character.
            buttonSwordMaiden.interactable = WitchThiefBehaviour.SwordMaidenUnlocked;
            if (WitchThiefBehaviour.SwordMaidenUnlocked) {
                buttonSwordMaiden.GetComponentInChildren<Text>().text = ScriptLocalization.NAMES.SwordMaiden;
            } else {
                buttonSwordMaiden.GetComponentInChildren<Text>().text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_CLUE_SwordMaiden;
            }

            buttonDollMaker.interactable = WitchThiefBehaviour.DollMakerUnlocked;
            if (WitchThiefBehaviour.DollMakerUnlocked) {
                buttonDollMaker.GetComponentInChildren<Text>().text = ScriptLocalization.NAMES.DollMaker;
            } else {
                buttonDollMaker.GetComponentInChildren<Text>().text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_CLUE_DollMaker;
            }

            // Stages, the forest is always open
            buttonStage01.GetComponentInChildren<Text>().text = ScriptLocalization.MENU_MAIN.STAGE_NAME_Stage01;
            buttonStage02.GetComponentInChildren<Text>().text = ScriptLocalization.MENU_MAIN.STAGE_NAME_Stage02;
            buttonStage03.GetComponentInChildren<Text>().text = ScriptLocalization.MENU_MAIN.STAGE_NAME_Stage03;
            buttonStage04.GetComponentInChildren<Text>().text = ScriptLocalization.MENU_MAIN.STAGE_NAME_Stage04;
            buttonStage05.GetComponentInChildren<Text>().text = ScriptLocalization.MENU_MAIN.STAGE_NAME_Stage05;

            // Only a value of exactly 1 enables a stage button; any other value, 0 included, keeps
            // it locked. Stage01 has no such check, so its button keeps whatever interactable
            // state it already had.
            buttonStage02.interactable = SaveSystem.saveFile.StageLock_02 == 1;
            buttonStage03.interactable = SaveSystem.saveFile.StageLock_03 == 1;
            buttonStage04.interactable = SaveSystem.saveFile.StageLock_04 == 1;
            buttonStage05.interactable = SaveSystem.saveFile.StageLock_05 == 1;

            // These calls reset the selection on every open to Witch, Medium and the forest, and
            // they also fill the detail texts, which otherwise would stay empty until the first
            // click.
            SetCharacter(WitchThiefBehaviour.PlayerSelection.Witch);
            SetDifficulty(WitchThiefBehaviour.Difficulty.Medium);
            SetStage("Stage01-Forest");
        }

        #region * Button Event Functions *
        //================================================================================
        void CharacterButtonClick(WitchThiefBehaviour.PlayerSelection character) {
            // Each click handler calls BaseButtonClick before changing the selection; the three
            // handlers differ only in which setter they call.
            BaseButtonClick();
            SetCharacter(character);
        }

        //================================================================================
        void DifficultyButtonClick(WitchThiefBehaviour.Difficulty difficulty) {
            BaseButtonClick();
            SetDifficulty(difficulty);
        }

        //================================================================================
        void StageButtonClick(string stageName) {
            BaseButtonClick();
            SetStage(stageName);
        }

        //================================================================================
        void startButtonClick() {

            BaseButtonClick();
            // Runs as a coroutine so the curtain fade can play across frames before the game
            // starts.
            StartCoroutine(SetupNewGame());
        }

        //================================================================================
        void backButtonClick() {

            BaseButtonClick();
            // Moves the camera back to the main-menu view while GoToPage fades this page out and
            // the main page in, selecting its play button.
            menuManager.ChangeCamPos(Const.GUI_Page.MainMenu);
            menuManager.GoToPage(menuManager.guiMainMenu.gameObject, gameObject, menuManager.guiMainMenu.play.gameObject);
        }

        //================================================================================
        IEnumerator SetupNewGame() {

            // Setting alpha to 0 first makes the fade start from transparent even if the curtain
            // was left at another value, and activating it lets it be drawn.
            menuManager.curtain.alpha = 0;
            menuManager.curtain.gameObject.SetActive(true);

            // Yielding on the nested coroutine waits until PanelFadeLinear finishes, so
            // StartNewGame runs only after the fade is done.
            yield return StartCoroutine(PanelFadeLinear(menuManager.curtain, 1, 2));

            // The character is not passed here; SetCharacter has already stored it in
            // WitchThiefBehaviour.currentPlayerSelection.
            StartNewGame(selectedDifficulty, selectedStage);
        }
        #endregion

        //================================================================================
        void SetCharacter(WitchThiefBehaviour.PlayerSelection character) {

            // Stored in a static field straight away, unlike difficulty and stage, which stay in
            // this page until the game starts.
            WitchThiefBehaviour.currentPlayerSelection = character;

            // A value other than the four checked is still stored above but leaves all five detail
            // texts as they were.
            if (character == WitchThiefBehaviour.PlayerSelection.Witch) {
                tv_CharacterName.text = ScriptLocalization.NAMES.WitchFullName;
                tv_CharacterSubtitle.text = ScriptLocalization.NAMES.WitchSubtitle;
                tv_Spell.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_SPELL_Witch;
                tv_Speed.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_SPEED_Witch;
                tv_Passive.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_PASSIVE_Witch;
            } else if (character == WitchThiefBehaviour.PlayerSelection.Wizard) {
                tv_CharacterName.text = ScriptLocalization.NAMES.WizardFullName;
                tv_CharacterSubtitle.text = ScriptLocalization.NAMES.WizardSubtitle;
                tv_Spell.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_SPELL_Wizard;
                tv_Speed.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_SPEED_Wizard;
                tv_Passive.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_PASSIVE_Wizard;
            } else if (character == WitchThiefBehaviour.PlayerSelection.SwordMaiden) {
                tv_CharacterName.text = ScriptLocalization.NAMES.SwordMaidenFullName;
                tv_CharacterSubtitle.text = ScriptLocalization.NAMES.SwordMaidenSubtitle;
                tv_Spell.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_SPELL_SwordMaiden;
                tv_Speed.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_SPEED_SwordMaiden;
                tv_Passive.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_PASSIVE_SwordMaiden;
            } else if (character == WitchThiefBehaviour.PlayerSelection.DollMaker) {
                tv_CharacterName.text = ScriptLocalization.NAMES.DollMakerFullName;
                tv_CharacterSubtitle.text = ScriptLocalization.NAMES.DollMakerSubtitle;
                tv_Spell.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_SPELL_DollMaker;
                tv_Speed.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_SPEED_DollMaker;
                tv_Passive.text = ScriptLocalization.MENU_MAIN.CHARACTERSCREEN_PASSIVE_DollMaker;
            }
        }

        //================================================================================
        void SetDifficulty(WitchThiefBehaviour.Difficulty difficulty) {

            // As with characters, an unmatched value is stored but leaves the blurb text
            // unchanged.
            selectedDifficulty = difficulty;

            if (difficulty == WitchThiefBehaviour.Difficulty.Passive) {
                tv_DifficultyBlurb.text = ScriptLocalization.MENU_MAIN.STAGE_DIFFICULTY_BLURB_Chill;
            } else if (difficulty == WitchThiefBehaviour.Difficulty.Easy) {
                tv_DifficultyBlurb.text = ScriptLocalization.MENU_MAIN.STAGE_DIFFICULTY_BLURB_Easy;
            } else if (difficulty == WitchThiefBehaviour.Difficulty.Medium) {
                tv_DifficultyBlurb.text = ScriptLocalization.MENU_MAIN.STAGE_DIFFICULTY_BLURB_Normal;
            } else if (difficulty == WitchThiefBehaviour.Difficulty.Hard) {
                tv_DifficultyBlurb.text = ScriptLocalization.MENU_MAIN.STAGE_DIFFICULTY_BLURB_Hard;
            } else if (difficulty == WitchThiefBehaviour.Difficulty.Insane) {
                tv_DifficultyBlurb.text = ScriptLocalization.MENU_MAIN.STAGE_DIFFICULTY_BLURB_Insane;
            }
        }

        //================================================================================
        void SetStage(string stageName) {

            // Any string is accepted; an unknown key is stored and later passed to StartNewGame,
            // but tv_StageName keeps its previous text.
            selectedStage = stageName;

            if (stageName == "Stage01-Forest") {
                tv_StageName.text = ScriptLocalization.MENU_MAIN.STAGE_NAME_Stage01;
            } else if (stageName == "Stage02-CastleGrounds") {
                tv_StageName.text = ScriptLocalization.MENU_MAIN.STAGE_NAME_Stage02;
            } else if (stageName == "Stage03-Cathedral") {
                tv_StageName.text = ScriptLocalization.MENU_MAIN.STAGE_NAME_Stage03;
            } else if (stageName == "Stage04-Library") {
                tv_StageName.text = ScriptLocalization.MENU_MAIN.STAGE_NAME_Stage04;
            } else if (stageName == "Stage05-ThroneRoom") {
                tv_StageName.text = ScriptLocalization.MENU_MAIN.STAGE_NAME_Stage05;
            }
        }
    }
}
