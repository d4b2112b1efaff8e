/*
 * Drives the main menu page. Start wires each button to its handler, and every time the page is
 * enabled it saves, shows the total high score, queues any pending announcements and frees the
 * cursor. Navigation handlers call BaseButtonClick, pass the target page and the button to select
 * there to menuManager.GoToPage, then clear UIActive on this page. Play runs the story intro on a
 * first run and otherwise opens character select. The lockAll and unlockAll buttons rewrite save
 * data and PlayerPrefs lock keys, then reload the MainMenu scene so the menu is rebuilt from the
 * changed data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace WitchThief {

    /// <summary>
    /// Uses selection, UIActive, menuManager, debugThis, BaseButtonClick, StartNewGame and
    /// PanelFadeLinear without declaring them, so they come from GUIBehaviour or its bases.
    /// </summary>
    public class GUI_MainPage : GUIBehaviour {

        /// <summary>
        /// Main navigation buttons; these six are the ones MenuButtonSetInteractive toggles
        /// together.
        /// </summary>
        public Button play;
        public Button options;
        public Button stats;
        public Button credits;
        public Button quit;
        public Button community;

        /// <summary>
        /// Shows SaveSystem.saveFile.totalHighscore, refreshed each time the page is enabled rather
        /// than once in Start.
        /// </summary>
        public Text tv_Highscore;

        /// <summary>
        /// Both of these reload the MainMenu scene after changing lock state, and
        /// MenuButtonSetInteractive leaves them alone.
        /// </summary>
        public Button lockAll;
        public Button unlockAll;
        /// <summary>
        /// Holds the lock and unlock buttons; Start hides it when WitchThiefBehaviour.IsDemo is
        /// true, and otherwise leaves it in whatever state the scene gave it.
        /// </summary>
        public GameObject debugPanel;

        //================================================================================
        private void Start() {
            // Listeners are added once in Start; adding them in OnEnable would stack a duplicate
            // handler each time the page is shown again.
            play.onClick.AddListener(playButtonClick);
            options.onClick.AddListener(optionsButtonClick);
            stats.onClick.AddListener(statsButtonClick);
            credits.onClick.AddListener(creditsButtonClick);
            quit.onClick.AddListener(quitButtonClick);
            community.onClick.AddListener(communityButtonClick);

            lockAll.onClick.AddListener(lockAllButtonClick);
            unlockAll.onClick.AddListener(unlockAllButtonClick);

            if (WitchThiefBehaviour.IsDemo) debugPanel.SetActive(false);

        }//end Start

        //================================================================================
        void OnEnable() {

            // Play is the button selected whenever the page opens.
            selection = play.gameObject;

            // Saving happens before the high score is read, so the figure shown matches the save
            // state on opening; the announcement flags changed below are altered after this call.
            SaveSystem.Save();
            tv_Highscore.text = SaveSystem.saveFile.totalHighscore.ToString();
            // Runs on every enable, but each announcement is queued once, since its flag moves
            // from 1 to 100 when queued.
            CheckForAnnouncements();

            // Makes the pointer visible and unlocked so the menu can be used with the mouse.
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        //================================================================================
        void Update() {
            // Escape goes straight to quitButtonClick, running BaseButtonClick as a real click
            // would, and quits with no confirmation step.
            if (Input.GetKeyDown(KeyCode.Escape)) {
                quitButtonClick();
            }
        }

        #region * Button Event Functions *
        //================================================================================
        void playButtonClick() {

            BaseButtonClick();

            //If first time playing, start story intro
            if (SaveSystem.saveFile.FirstTimePlay == 0) {
                // The flag is set to 1 before the game starts, so later Play clicks go to
                // character select; nothing in this method saves it.
                SaveSystem.saveFile.FirstTimePlay = 1;
                // The intro always uses the Witch selection and Medium difficulty, skipping
                // character select.
                WitchThiefBehaviour.currentPlayerSelection = WitchThiefBehaviour.PlayerSelection.Witch;
                StartNewGame(WitchThiefBehaviour.Difficulty.Medium, "StoryIntroSequence");

            //If not first time playing, go to character select
			} else {

                // The camera moves to the character-select position before the page switch, and
                // buttonWitch gets the initial focus there.
                menuManager.ChangeCamPos(Const.GUI_Page.CharacterSelect);
                menuManager.GoToPage(menuManager.guiCharacterSelect.gameObject, gameObject, menuManager.guiCharacterSelect.buttonWitch.gameObject);
                // Clearing UIActive marks this page inactive once control passes to the next page;
                // each navigation handler here does the same.
                UIActive = false;
            }
        }

        //================================================================================
        void optionsButtonClick() {

            BaseButtonClick();
            // Options opens with its graphics tab button focused.
            menuManager.GoToPage(menuManager.guiOptions.gameObject, gameObject, menuManager.guiOptions.graphicsTabButton.gameObject);
            UIActive = false;

        }

        //================================================================================
        void statsButtonClick() {

            BaseButtonClick();
            // Stats and credits both open with their back button focused.
            menuManager.GoToPage( menuManager.guiStats.gameObject, gameObject, menuManager.guiStats.backButton.gameObject );
            UIActive = false;

        }

        //================================================================================
        void creditsButtonClick() {

            BaseButtonClick();
            menuManager.GoToPage( menuManager.guiCredits.gameObject, gameObject, menuManager.guiCredits.backButton.gameObject );
            UIActive = false;

        }

        //================================================================================
        void quitButtonClick() {

            BaseButtonClick();

            if (debugThis) Debug.Log("Quitting game");

            // Application.Quit is ignored in the Unity editor, so in play mode only the log line
            // shows the button worked.
            Application.Quit();
        }

        //================================================================================
        public IEnumerator SetupNewGame() {

            // Resetting alpha to 0 before showing the curtain makes the fade start from a clear
            // screen even if the curtain was left opaque earlier.
            menuManager.curtain.alpha = 0;
            menuManager.curtain.gameObject.SetActive(true);

            // Yielding on the nested coroutine waits for the fade to finish before the stage
            // loads; without it the scene would change mid-fade.
            yield return StartCoroutine(PanelFadeLinear(menuManager.curtain, 1, 2));

            // Unlike the first-run path, this starts at Stage01-Forest and uses whatever
            // currentPlayerSelection already holds.
            StartNewGame(WitchThiefBehaviour.Difficulty.Medium, "Stage01-Forest");
        }
        #endregion

        //================================================================================
        void lockAllButtonClick() {

            BaseButtonClick();

            if (debugThis) Debug.Log("Locking all unlockables");

            // Stage Locks
            SetLockablePlayerPrefs(0);

            // The PlayerPrefs keys are zeroed first, then the save is reset, then the MainMenu
            // scene reloads so every page reads the relocked state.
            SaveSystem.ResetSave();
            SceneManager.LoadScene("MainMenu");

        }

        //================================================================================
        void unlockAllButtonClick() {

            BaseButtonClick();

            if (debugThis) Debug.Log("Unlocking all unlockables");

            // Unlock runs in the opposite order: the save is unlocked first, then the PlayerPrefs
            // keys are set to 1.
            SaveSystem.UnlockSave();

            // Stage Locks
            SetLockablePlayerPrefs(1);

            // Reloading the scene rebuilds every menu page from the unlocked data.
            SceneManager.LoadScene("MainMenu");
        }

        //================================================================================
        void SetLockablePlayerPrefs(int prefValue) {
            // Writes the same value to a fixed list of stage-lock and character keys, 0 from
            // lockAll and 1 from unlockAll; keys not in this list, such as StageLock_01, are left
            // untouched.
            PlayerPrefs.SetInt("StageLock_02", prefValue);
            PlayerPrefs.SetInt("StageLock_03", prefValue);
            PlayerPrefs.SetInt("StageLock_04", prefValue);
            PlayerPrefs.SetInt("StageLock_05", prefValue);
            PlayerPrefs.SetInt("SC_Char_ForestWolf_01", prefValue);
            PlayerPrefs.SetInt("SC_Char_ForestWolf_02", prefValue);
            PlayerPrefs.SetInt("SC_Char_ForestWolf_03", prefValue);
            PlayerPrefs.SetInt("SC_Char_ForestWolf_04", prefValue);
            PlayerPrefs.SetInt("SC_Char_Angel_01", prefValue);
            PlayerPrefs.SetInt("SC_Char_Angel_02", prefValue);
            PlayerPrefs.SetInt("SC_Char_Angel_03", prefValue);
            PlayerPrefs.SetInt("SC_Char_Angel_04", prefValue);
        }

        //================================================================================
        void communityButtonClick() {

            BaseButtonClick();
            // Opens the community page outside the game; the game keeps running.
            Application.OpenURL("https://community.example/invite");

        }

        //================================================================================
        // Sets whether all menu buttons are interactive
        public void MenuButtonSetInteractive(bool active) {
            // Only the six navigation buttons change, so the lock and unlock buttons stay usable
            // whatever value is passed.
            play.interactable = active;
            options.interactable = active;
            stats.interactable = active;
            credits.interactable = active;
            quit.interactable = active;
            community.interactable = active;
        }

        //================================================================================
        void CheckForAnnouncements() {

            // Each block checks one save flag where exactly 1 means an event is waiting; it builds
            // a package from localization keys plus a sprite path, queues it, then sets the flag
            // to 100 so the event is not queued again on later enables.
            if (SaveSystem.saveFile.Ann_DungeonMode == 1) {
                AnnouncementPackage package = new AnnouncementPackage();
                package.titleText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_DungeonMode_Title");
                package.bodyText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_DungeonMode_Body");
                package.eventText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_DungeonMode_Event");
                package.artPath = "Sprites/";
                menuManager.guiAnnounce.announcementQueue.Add(package);

                // Any value other than exactly 1, including 100, makes this block skip on later
                // checks.
                SaveSystem.saveFile.Ann_DungeonMode = 100;
            }

            // Stage-unlock blocks share one title key and differ only in body text, event text and
            // art.
            if (SaveSystem.saveFile.Ann_CastleUnlocked == 1) {
                AnnouncementPackage package = new AnnouncementPackage();
                package.titleText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_StageUnlock_Title");
                package.bodyText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Castle_Body");
                package.eventText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Castle_Event");
                package.artPath = "Sprites/SwordMaidenBase";
                menuManager.guiAnnounce.announcementQueue.Add(package);

                // The blocks run in a fixed order, so when several flags are 1 together their
                // packages are queued in this order.
                SaveSystem.saveFile.Ann_CastleUnlocked = 100;
            }

            if (SaveSystem.saveFile.Ann_CathedralUnlocked == 1) {
                AnnouncementPackage package = new AnnouncementPackage();
                package.titleText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_StageUnlock_Title");
                package.bodyText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Cath_Body");
                package.eventText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Cath_Event");
                package.artPath = "Sprites/BishopBase";
                menuManager.guiAnnounce.announcementQueue.Add(package);

                SaveSystem.saveFile.Ann_CathedralUnlocked = 100;
            }

            if (SaveSystem.saveFile.Ann_LibraryUnlocked == 1) {
                AnnouncementPackage package = new AnnouncementPackage();
                package.titleText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_StageUnlock_Title");
                package.bodyText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Lib_Body");
                package.eventText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Lib_Event");
                package.artPath = "Sprites/DollMaker-Base";
                menuManager.guiAnnounce.announcementQueue.Add(package);

                SaveSystem.saveFile.Ann_LibraryUnlocked = 100;
            }

            if (SaveSystem.saveFile.Ann_ThroneUnlocked == 1) {
                AnnouncementPackage package = new AnnouncementPackage();
                package.titleText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_StageUnlock_Title");
                package.bodyText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Thr_Body");
                package.eventText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Thr_Event");
                package.artPath = "Sprites/GrimoireBook-Base";
                menuManager.guiAnnounce.announcementQueue.Add(package);

                SaveSystem.saveFile.Ann_ThroneUnlocked = 100;
            }

            // Character-unlock blocks use their own shared title key.
            if (SaveSystem.saveFile.Ann_SMUnlocked == 1) {
                AnnouncementPackage package = new AnnouncementPackage();
                package.titleText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_CharacterUnlock_Title");
                package.bodyText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_SM_Body");
                package.eventText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_SM_Event");
                package.artPath = "Sprites/SwordMaidenBase";
                menuManager.guiAnnounce.announcementQueue.Add(package);

                SaveSystem.saveFile.Ann_SMUnlocked = 100;
            }

            if (SaveSystem.saveFile.Ann_DMUnlocked == 1) {
                AnnouncementPackage package = new AnnouncementPackage();
                package.titleText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_CharacterUnlock_Title");
                package.bodyText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_DM_Body");
                package.eventText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_DM_Event");
                package.artPath = "Sprites/DollMaker-Base";
                menuManager.guiAnnounce.announcementQueue.Add(package);

                SaveSystem.saveFile.Ann_DMUnlocked = 100;
            }

            // Story completion follows the same once-only pattern.
            if (SaveSystem.saveFile.Ann_StoryComplete == 1) {
                AnnouncementPackage package = new AnnouncementPackage();
                package.titleText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Story_Title");
                package.bodyText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Story_Body");
                package.eventText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_Story_Event");
                package.artPath = "Sprites/GrimoireBook-Base";
                menuManager.guiAnnounce.announcementQueue.Add(package);

                SaveSystem.saveFile.Ann_StoryComplete = 100;
            }

            // The bullet-count milestones follow the same pattern, each with its own title, body
            // and event keys.
            if (SaveSystem.saveFile.Ann_TenThousandBullets == 1) {
                AnnouncementPackage package = new AnnouncementPackage();
                package.titleText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_TenThousandBullets_Title");
                package.bodyText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_TenThousandBullets_Body");
                package.eventText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_TenThousandBullets_Event");
                package.artPath = "Sprites/";
                menuManager.guiAnnounce.announcementQueue.Add(package);

                SaveSystem.saveFile.Ann_TenThousandBullets = 100;
            }

            if (SaveSystem.saveFile.Ann_HundredThousandBullets == 1) {
                AnnouncementPackage package = new AnnouncementPackage();
                package.titleText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_HundredThousandBullets_Title");
                package.bodyText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_HundredThousandBullets_Body");
                package.eventText = I2.Loc.ScriptLocalization.Get("MENU_MAIN/Ann_HundredThousandBullets_Event");
                package.artPath = "Sprites/";
                menuManager.guiAnnounce.announcementQueue.Add(package);

                SaveSystem.saveFile.Ann_HundredThousandBullets = 100;
            }

            // Called even when no package was added on this visit, and only after every block has
            // run, so all packages found in one pass are already in the queue when it starts.
            menuManager.guiAnnounce.StartAnnouncementQueue();
        }

    }
}
