/*
 * Drives the menu and meta tests through the game's command console: Game.Execute takes lines such
 * as "click", "seconds", "frames", "press", "key", "set" and "spawn", and Game.Show returns the
 * screen as "[element] text" lines for the tests to search. MenuTest holds the helpers that Menus
 * (jobs J2-J11, end to end) and MenuRules (edge and error paths) share. A successful click prints
 * an empty string, and a button that cannot be clicked prints text starting "No active button";
 * most assertions rest on that. Tests often change SaveSystem.saveFile, PlayerPrefs or an
 * environment variable before Boot, Play or Restart, so these steps have to keep their order.
 */
using System;
using System.IO;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using WitchThief.Options;
using Xunit;

namespace WitchThief.Tests
{
    /// <summary>
    /// Adds command helpers to GameTest. Restart and UnlockAll reboot the game; the others only
    /// send commands to the game that is already running.
    /// </summary>
    public abstract class MenuTest : GameTest
    {
        // Starts the game again on the same data folder, as a second run of the program does: nothing kept in memory.
        protected void Restart()
        {
            // Clearing the static save reference before booting means the values a test checks
            // after Restart are the ones brought back from the data folder, not the ones left in
            // memory. J6, J11 and the save-file rules depend on this.
            SaveSystem.saveFile = null;
            Boot(60);
        }

        protected static string Run(params string[] commands)
        {
            string output = "";
            // Commands run in the order given and their outputs are joined. An all-empty result
            // therefore means every command succeeded, and a refusal shows up inside the joined
            // text, as in Run("click menuButton") starting "No active button".
            foreach (string c in commands) output += Game.Execute(c);
            return output;
        }

        // Clicks a button and lets the page answer; returns what the click printed.
        protected static string Click(string button, string wait = "seconds 1")
        {
            // The click's own output is kept before the wait, so the return value reports whether
            // the click took effect and not what the wait printed. Callers pass "frames 10" or
            // "frames 5" when a second would be too long.
            string result = Game.Execute("click " + button);
            Game.Execute(wait);
            return result;
        }

        /// <summary>
        /// This is a plain substring test over the whole screen dump. "[scoreValue]" with no value
        /// only checks that the element is shown, and "[Text] play" matches any Text element whose
        /// text starts with "play".
        /// </summary>
        protected static bool Showing(string text) { return Game.Show().Contains(text); }

        // An enemy bullet fired at the player from behind: one that hits, or one that passes by at arm's length (a graze).
        protected static void Shoot(float aside = 0f)
        {
            Vector3 p = WitchThiefBehaviour.thePlayer.transform.position;
            // The bullet appears one unit above and half a unit behind the player, shifted
            // sideways by aside. With aside 0 it hits her; the tests use 1.2 for a graze.
            // Invariant formatting keeps the decimal point a dot in any culture: for a player at
            // the origin the command is "spawn EnemyBullet 1.2 1 -0.5". The three seconds let the
            // hit or graze play out.
            Run(FormattableString.Invariant($"spawn EnemyBullet {p.x + aside} {p.y + 1f} {p.z - 0.5f}"), "seconds 3");
        }

        // Walks ahead until past the end of the stage, to the side of the boss fights on the way (their trigger zones span x -10..10).
        protected static void WalkToTheEnd()
        {
            // One second of strafing right carries her sideways out of the boss trigger zones
            // before five seconds of walking forward. The fourteen idle seconds give the stage end
            // time to reach its tally, which J6, J10 and the rules then read.
            Run("axis MoveHorizontal 1", "seconds 1", "axis MoveHorizontal 0", "axis MoveVertical 1", "seconds 5", "axis MoveVertical 0", "seconds 14");
        }

        protected void UnlockAll()
        {
            Boot(60);
            // Unlocking everything sets both the save file and PlayerPrefs (J2 checks
            // DollMakerUnlocked and StageLock_05). Tests then relock one item themselves so they
            // can watch it unlock again.
            Run("click unlockAll", "seconds 1");
        }
    }

    // The menu and meta jobs (J2-J11), each driven through the main menu as a player types it.
    public class Menus : MenuTest
    {

        [Fact]
        public void J2_MainMenuPagesOpenAndComeBack()
        {
            Boot(60);
            // Marking the first play as done makes "play" open character select. On a fresh save,
            // as in J3, the same button runs the story intro instead.
            SaveSystem.saveFile.FirstTimePlay = 1;
            foreach (string page in new[] { "options", "stats", "credits", "play" })
            {
                Assert.Equal("", Click(page));
                // Each page hides the main menu's "play" text while it is open, and backButton
                // must bring that text back.
                Assert.False(Showing("[Text] play"), page);
                Assert.Equal("", Click("backButton"));
                Assert.True(Showing("[Text] play"), page);
            }
            Assert.True(Showing("[tv_Highscore] 0"));

            Assert.Equal("", Click("unlockAll"));
            Assert.Equal(1, SaveSystem.saveFile.DollMakerUnlocked);
            Assert.Equal(1, PlayerPrefs.GetInt("StageLock_05"));
            Assert.Equal("", Click("lockAll"));
            Assert.Equal(0, SaveSystem.saveFile.DollMakerUnlocked);
            // The lock writes through to PlayerPrefs as well as the save file, so both have to
            // return to 0.
            Assert.Equal(0, PlayerPrefs.GetInt("StageLock_05"));

            Assert.Equal("", Click("quit"));
            Assert.True(Game.Quit);
        }

        [Fact]
        public void J4_OptionsWritePrefsAndSaveAndApply()
        {
            Boot(60);
            Click("unlockAll");
            Click("options");
            Game.Execute("set renderScaleSlider 50");
            // The asserted results stand for these values: screen mode 1 leaves the window not
            // full screen, and shadow quality 2 turns shadows off.
            Game.Execute("set screenModeDropdown 1");
            Game.Execute("set shadowQualityDropdown 2");
            Click("audioTabButton");
            Game.Execute("set volMusicSlider 40");
            // The slider's label updates at once, and the mixer change is checked further down:
            // music drops more than 7 below its base level.
            Assert.True(Showing("[Text] 40 %"));
            Click("gameTabButton");
            Game.Execute("set autoAimDropdown 3");
            Game.Execute("set toggleFocus on");
            // Language entry 1 leaves the language English, as asserted below.
            Game.Execute("set setLanguageDropdown 1");
            Click("controlsTabButton");
            Game.Execute("set toggleInvertY on");

            // Every option is checked where it takes effect: PlayerPrefs, the engine's screen and
            // quality settings, the audio mixer, the save file and the static OptionsInterface
            // flags.
            Assert.Equal(50f, PlayerPrefs.GetFloat("RenderScale"));
            Assert.False(Screen.fullScreen);
            Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
            AudioController.audioMix.GetFloat("VolumeMusic", out float music);
            Assert.True(music < AudioController.volMusicBase - 7f);
            Assert.Equal(3, SaveSystem.saveFile.option_AutoAim);
            Assert.Equal(OptionsInterface.AutoAimMode.Absolute, OptionsInterface.currentAutoAim);
            Assert.True(OptionsInterface.toggleFocus);
            Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
            Assert.True(OptionsInterface.toggleInvertY);

            Click("gameTabButton");
            // Resetting takes two clicks: the request, then the confirm. Afterwards the unlock
            // from unlockAll is gone (StageLock_05 is 0), auto-aim is back at 1, and the main menu
            // is showing.
            Assert.Equal("", Click("buttonResetSave"));
            Assert.Equal("", Click("buttonResetSaveConfirm"));
            Assert.Equal(0, SaveSystem.saveFile.StageLock_05);
            Assert.Equal(1, SaveSystem.saveFile.option_AutoAim);
            Assert.True(Showing("[Text] play"));
        }

        // The graphics tab's content, its chosen entry low on the screen (the list's last one, as the controller picks it),
        // scrolls up no further than its top.
        [Fact]
        public void J4_TheOptionsContentScrollsNoFurtherThanItsTop()
        {
            Boot(60);
            Click("options");
            GUI_Options options = UnityEngine.Object.FindObjectOfType<GUI_Options>();
            // The apply button is moved near the bottom of the screen and selected, so the
            // controller logic has to scroll it into view. The panel's y must then stop exactly at
            // graphicsPanelMaxHeight and not go past it.
            options.applyAllGraphicsButton.transform.position = new Vector3(960f, 50f, 0f);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(options.applyAllGraphicsButton.gameObject);
            Game.Execute("seconds 1");
            Assert.Equal(options.graphicsPanelMaxHeight, options.graphicsContentPanel.anchoredPosition.y);
        }

        [Fact]
        public void J3_FirstPlayTellsTheStoryThenCharacterSelectStartsTheStage()
        {
            Boot(60);
            Click("play");
            Run("seconds 7");
            Assert.Equal("StoryIntroSequence", SceneManager.GetActiveScene().name);
            Assert.True(Showing("[dialogueText] The night is quiet."));
            // Five Shoot presses step through the intro dialogue. The longer pause before the
            // fifth lets that line finish, and the story then ends in StageComplete.
            Run("press Shoot", "frames 5", "press Shoot", "frames 5", "press Shoot", "frames 5", "press Shoot", "seconds 3", "press Shoot", "seconds 1");
            Assert.Equal(WitchThiefBehaviour.gameState.StageComplete, WitchThiefBehaviour.currentState);
            Assert.Equal("", Click("continueButton"));
            Run("seconds 8");
            Assert.Equal("Stage01-Forest", SceneManager.GetActiveScene().name);

            // Hard is shown to set 2 lives, a difficulty multiplier of 2 and a bullet speed of
            // 1.2. The HUD shows life symbol 2 but not symbol 3, and the third bomb symbol has the
            // active colour.
            Play("buttonWizard", "buttonHard");
            Player player = WitchThiefBehaviour.thePlayer;
            Assert.Equal(WitchThiefBehaviour.PlayerSelection.Wizard, WitchThiefBehaviour.currentPlayerSelection);
            Assert.StartsWith("Wizard", player.name);
            Assert.True(Vector3.Distance(new Vector3(0f, 0f, 0f), player.transform.position) < 0.1f);
            Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);
            Assert.Equal(2, WitchThiefBehaviour.currentLives);
            Assert.Equal(2f, WitchThiefBehaviour.currentDifficultyMultiplier);
            Assert.Equal(1.2f, WitchThiefBehaviour.currentDiffBulletSpeed);
            GUI_GameUI hud = WitchThiefBehaviour.guiManager.gameUI;
            Assert.True(hud.lifeSym02.activeInHierarchy);
            Assert.False(hud.lifeSym03.activeInHierarchy);
            Assert.Equal(hud.bombActiveCol, hud.bombSym03.color);
            Assert.True(Showing("[lifeTitle] Lives"));
            Assert.True(Showing("[scoreValue] 0"));
        }

        [Fact]
        public void J5_AReboundKeyFiresItsActionInAStageAfterARestart()
        {
            Boot(60);
            Click("options");
            Click("controlsTabButton");
            Click("k_DodgeButton");
            // Cancelling the capture with UICancel keeps the old binding, Space; only the second
            // attempt rebinds Dodge to V.
            Game.Execute("press UICancel");
            Assert.True(Showing("[Text] Space"));
            Click("k_DodgeButton");
            Game.Execute("key V");
            Assert.True(Showing("[Text] V"));
            Assert.False(Showing("[Text] Space"));

            // With the save dropped from memory, Play must read the binding back from disk. Space
            // then no longer dodges (canDodge stays true), while V starts a dodge and shows its
            // cooldown.
            SaveSystem.saveFile = null;
            Play();
            Run("key Space", "frames 5");
            Assert.True(WitchThiefBehaviour.thePlayer.canDodge);
            Run("key V", "frames 5");
            Assert.False(WitchThiefBehaviour.thePlayer.canDodge);
            Assert.True(Showing("[dodgeCooldownText]"));
        }

        [Fact]
        public void J5_AReboundGamepadButtonShootsInAStageAfterARestart()
        {
            Boot(60);
            Click("options");
            Click("controlsTabButton");
            Click("controlsControllerTabButton");
            Assert.True(Showing("[Text] Right Shoulder"));
            Click("c_ShootButton");
            // The labels below show that JoystickButton9 displays as Right Stick Button and
            // JoystickButton8 as Left Stick Button.
            Run("key JoystickButton9");
            Click("c_BombButton");
            Run("key JoystickButton8");
            Assert.True(Showing("[Text] Right Stick Button"));
            Assert.True(Showing("[Text] Left Stick Button"));

            SaveSystem.saveFile = null;
            Play();
            // The old shoot button, 5, no longer fires: the enemy survives and the score stays 0.
            // The new button 9 kills it, for 100.
            Run("spawn Enemy 0 1 12", "key JoystickButton5", "seconds 1");
            Assert.Equal(0, WitchThiefBehaviour.enemyScore);
            Run("key JoystickButton9", "seconds 1");
            Assert.Equal(100, WitchThiefBehaviour.enemyScore);
        }

        // A key or button taken from another action leaves that action unbound; it can be bound again.
        [Fact]
        public void J5_AnActionLeftUnboundCanBeBoundAgain()
        {
            Boot(60);
            Click("options");
            Click("controlsTabButton");
            GUI_Options options = UnityEngine.Object.FindObjectOfType<GUI_Options>();
            Click("k_DodgeButton");
            Game.Execute("key J");
            Assert.Equal("J", options.k_DodgeButton.GetComponentInChildren<UnityEngine.UI.Text>().text);
            Click("k_ShootButton");
            Game.Execute("key K");
            // The capture panel closing shows the second capture finished, and K is then the Shoot
            // label.
            Assert.False(options.newInputPanel.gameObject.activeSelf);
            Assert.Equal("K", options.k_ShootButton.GetComponentInChildren<UnityEngine.UI.Text>().text);

            Click("controlsControllerTabButton");
            Click("c_ShootButton");
            Game.Execute("key JoystickButton4");
            Click("c_FocusButton");
            Game.Execute("key JoystickButton8");
            // The last capture must also finish, so the Focus label shows the name of button 8.
            Assert.Equal("Left Stick Button", options.c_FocusButton.GetComponentInChildren<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void J6_TheSaveFileKeepsUnlocksAndStatsAcrossRuns()
        {
            UnlockAll();
            // The Doll Maker is relocked so that clearing the Library visibly unlocks her again.
            // The total is set to 9999 so that the one enemy bullet fired below makes it 10000 and
            // raises the "10,000 Bullets!" announcement.
            SaveSystem.saveFile.DollMakerUnlocked = 0;
            SaveSystem.saveFile.stat_BulletsFiredTotal = 9999;
            Play(stage: "buttonStage04");
            Shoot(1.2f);
            WalkToTheEnd();
            // The unlock, the stats and the announcements are all read after a Restart, so each
            // one must have been saved to disk.
            Restart();
            Assert.Equal(1, SaveSystem.saveFile.DollMakerUnlocked);
            Assert.Equal(1, SaveSystem.saveFile.StageLock_05);
            Run("seconds 1");
            Assert.True(Showing("[textEvent] Cleared the Library"));
            // Announcements come one at a time. UISubmit closes the stage-clear notice and the
            // next one, and then the bullet milestone shows.
            Run("press UISubmit", "seconds 2", "press UISubmit", "seconds 2");
            Assert.True(Showing("[textTitle] 10,000 Bullets!"));
            Run("press UISubmit", "seconds 1");
            Assert.Equal("", Click("stats"));
            Assert.True(Showing("[tv_BulletsFiredTotal] 10000"));
            // Only the one enemy bullet was fired (the player never shoots), yet the total reads
            // 10000. The total therefore counts enemy bullets too.
            Assert.True(Showing("[tv_BulletsFiredEnemy] 1"));
            Assert.True(Showing("[tv_LibraryLevelStarted] 1"));
            Assert.True(Showing("[tv_LibraryLevelCompleted] 1"));
            Assert.True(Showing("[tv_BulletsGrazedTotal] 1"));
            Assert.True(Showing("[tv_LibraryHighscore] 55"));
        }

        [Fact]
        public void J7_PauseResumeHideTheHudAndHoldTheTutorial()
        {
            Play();
            Run("press Menu", "seconds 1");
            Assert.Equal(WitchThiefBehaviour.gameState.Paused, WitchThiefBehaviour.currentState);
            Assert.True(Showing("[Text] resumeButton"));
            // Options opened from the pause menu must return to the pause menu. A setting changed
            // there (the hitbox) applies straight away.
            Assert.Equal("", Click("optionsButton"));
            Click("gameTabButton");
            Run("set toggleHitbox on");
            Assert.True(OptionsInterface.showHitbox);
            Assert.Equal("", Click("backButton"));
            Assert.True(Showing("[Text] resumeButton"));
            Assert.Equal("", Click("resumeButton"));
            Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);
            // A second Menu press resumes play, so the button toggles the pause.
            Run("press Menu", "seconds 1", "press Menu", "seconds 1");
            Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);

            // Alpha8 on its own leaves the HUD showing. Backslash followed by Alpha8 hides it, and
            // Alpha8 alone then shows it again.
            Run("key Alpha8", "frames 5");
            Assert.True(Showing("[scoreValue]"));
            Run("key Backslash", "key Alpha8", "frames 5");
            Assert.False(Showing("[scoreValue]"));
            Run("key Alpha8", "frames 5");
            Assert.True(Showing("[scoreValue]"));

            // The tutorial state lasts only while the button is held, and the passive readout
            // comes and goes with it.
            Run("hold Tutorial", "seconds 1");
            Assert.Equal(WitchThiefBehaviour.gameState.Tutorial, WitchThiefBehaviour.currentState);
            Assert.True(Showing("[passiveValue]"));
            Run("release Tutorial", "seconds 1");
            Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);
            Assert.False(Showing("[passiveValue]"));
        }

        [Fact]
        public void J8_TheHudFollowsTheGame()
        {
            Play("buttonWitch", "buttonEasy");
            GUI_GameUI hud = WitchThiefBehaviour.guiManager.gameUI;
            // Easy gives the Witch 10 lives, and an untouched stage starts at rank F.
            Assert.True(Showing("[lifeCount] 10"));
            Assert.Equal("rankF", hud.rankImage.sprite.name);

            Run("press Bomb", "seconds 1");
            // Bombs are spent from the top symbol down: after one bomb, symbol 3 is dimmed and
            // symbol 2 still active. The spell's title appears on the HUD.
            Assert.Equal(hud.bombDeactiveCol, hud.bombSym03.color);
            Assert.Equal(hud.bombActiveCol, hud.bombSym02.color);
            Assert.True(Showing("[titleMain] Steal Spell"));
            Run("seconds 4", "press Dodge", "frames 5");
            Assert.True(Showing("[dodgeCooldownText]"));
            // Six seconds later the dodge cooldown text is gone.
            Run("seconds 6");
            Assert.False(Showing("[dodgeCooldownText]"));

            // The count is read after the bomb so that any grazes its bullets caused are not
            // mistaken for the single graze the assertion checks.
            int grazed = WitchThiefBehaviour.grazeCount; // the bomb's bullets may have come into being close by
            Shoot(1.2f);
            Assert.True(Showing("[grazeValue] " + (grazed + 1)));
            Assert.True(Showing("[scoreValue] " + WitchThiefBehaviour.currentScore));
            Assert.True(WitchThiefBehaviour.currentScore > 0);

            Vector3 p = WitchThiefBehaviour.thePlayer.transform.position;
            // This shot hits straight on. Within 20 frames the screen flash must pass half
            // opacity, and after the hit resolves the lives go from 10 to 9.
            Run(FormattableString.Invariant($"spawn EnemyBullet {p.x} {p.y + 1f} {p.z - 0.5f}"), "frames 20");
            Assert.True(hud.screenFlashPanel.alpha > 0.5f);
            Run("seconds 3");
            Assert.True(Showing("[lifeCount] 9"));
        }

        [Fact]
        public void J9_DyingContinuesWhileLivesRemainThenTheGameIsOver()
        {
            UnlockAll();
            Play(difficulty: "buttonHard", stage: "buttonStage03");
            Shoot();
            // While the death screen offers continue, the menu button refuses clicks.
            Assert.Equal(WitchThiefBehaviour.gameState.Dead, WitchThiefBehaviour.currentState);
            Assert.StartsWith("No active button", Run("click menuButton"));
            Assert.Equal("", Click("continueButton"));
            Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);
            // Hard starts with 2 lives, and continuing leaves 1.
            Assert.Equal(1, WitchThiefBehaviour.currentLives);

            // The five-second wait comes before the next shot so it lands after the revive has
            // settled.
            Run("seconds 5");
            Shoot();
            Assert.Equal(0, WitchThiefBehaviour.currentLives);
            Assert.True(Showing("[Text] retryButton"));
            // On the second death, continue is refused and only retry or menu is offered. Retry
            // reloads the same stage with Hard's full 2 lives.
            Assert.StartsWith("No active button", Run("click continueButton"));
            Assert.Equal("", Click("retryButton"));
            Run("seconds 8");
            Assert.Equal("Stage03-Cathedral", SceneManager.GetActiveScene().name);
            Assert.Equal(2, WitchThiefBehaviour.currentLives);
            Assert.Equal(WitchThiefBehaviour.gameState.Playing, WitchThiefBehaviour.currentState);

            // Dying again, continuing, then dying once more ends the game a second time, and
            // menuButton returns to the main menu.
            Shoot();
            Run("click continueButton", "seconds 5");
            Shoot();
            Assert.Equal("", Click("menuButton"));
            Run("seconds 6");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void J10_TheStageEndTalliesSavesUnlocksAndLeadsOn()
        {
            UnlockAll();
            SaveSystem.saveFile.SwordMaidenUnlocked = 0;
            Play(stage: "buttonStage02");
            Shoot(1.2f);
            // The graze is the stage's only source of score, so this value should become both the
            // tally's total and its high score.
            int grazed = WitchThiefBehaviour.currentScore;
            WalkToTheEnd();
            Assert.Equal(WitchThiefBehaviour.gameState.StageComplete, WitchThiefBehaviour.currentState);
            Assert.True(Showing("[stageNameText] Castle Grounds"));
            Assert.True(Showing("[value_TotalScore] " + grazed));
            Assert.True(Showing("[value_HighScore] " + grazed));
            Assert.Equal(grazed, SaveSystem.saveFile.castleHighscore);
            Assert.Equal("rankF", WitchThiefBehaviour.guiManager.stageCompleteUI.scoreRankImage.sprite.name);
            // Clearing the Castle Grounds sets the Sword Maiden unlock and the Cathedral
            // announcement flag, and counts one Castle completion.
            Assert.Equal(1, SaveSystem.saveFile.SwordMaidenUnlocked);
            Assert.Equal(1, SaveSystem.saveFile.Ann_CathedralUnlocked);
            Assert.Equal(1, SaveSystem.saveFile.stat_CastleLevelCompletedTotal);
            Assert.Equal("", Click("continueButton"));
            Run("seconds 8");
            Assert.Equal("Stage03-Cathedral", SceneManager.GetActiveScene().name);

            // Walking right for five seconds also reaches StageComplete here. It is not counted as
            // a Cathedral completion, and continue loads Stage03-Cathedral again.
            Run("axis MoveHorizontal 1", "seconds 5", "axis MoveHorizontal 0", "seconds 14");
            Assert.Equal(WitchThiefBehaviour.gameState.StageComplete, WitchThiefBehaviour.currentState);
            Assert.Equal(0, SaveSystem.saveFile.stat_CathedralLevelCompletedTotal);
            Assert.Equal("", Click("continueButton"));
            Run("seconds 8");
            Assert.Equal("Stage03-Cathedral", SceneManager.GetActiveScene().name);
        }

        // A shot after the tally has finished counting, on its own or as continue is clicked, leaves the next stage loading.
        [Fact]
        public void J10_AShotAfterTheTallyLeavesContinueLoadingTheNextStage()
        {
            Boot(60);
            Click("play");
            // Forty seconds leaves the story's tally time to finish counting before continue is
            // clicked.
            Run("seconds 7", "press Shoot", "frames 5", "press Shoot", "frames 5", "press Shoot", "frames 5", "press Shoot", "seconds 40");
            Assert.Equal("", Click("continueButton", "frames 5"));
            // The Shoot press lands just after continue (a wait of only five frames). The Forest
            // must still load.
            Run("press Shoot", "seconds 8");
            Assert.Equal("Stage01-Forest", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void J11_AchievementsAndStatsGoToTheSteamUser()
        {
            // The environment variable chooses the per-user folder the save is written under, as
            // the File.Exists check shows.
            Environment.SetEnvironmentVariable("STEAM_ID", "76561198000000042");
            try
            {
                // The Steam stat is read before and after a single death and must rise by exactly
                // 1. The achievement is checked after the Forest is cleared.
                Steamworks.SteamUserStats.GetStat("stat_Deaths", out int deaths);
                Play();
                Assert.True(File.Exists(Path.Combine(dataPath, "76561198000000042", "SavedGames.WTsave")));
                Shoot();
                Steamworks.SteamUserStats.GetStat("stat_Deaths", out int deathsNow);
                Assert.Equal(deaths + 1, deathsNow);
                Run("click continueButton", "seconds 5");
                WalkToTheEnd();
                Steamworks.SteamUserStats.GetAchievement("a_ForestComplete", out bool forest);
                Assert.True(forest);

                // A different ID gives a different folder, so after Restart the save is fresh and
                // StageLock_02 is back to 0.
                Environment.SetEnvironmentVariable("STEAM_ID", "76561198000000043");
                Restart();
                Assert.Equal(0, SaveSystem.saveFile.StageLock_02);
            }
            finally { Environment.SetEnvironmentVariable("STEAM_ID", null); }
        }
    }

    // The rules and error paths the menu jobs rest on.
    public class MenuRules : MenuTest
    {
        // Each of UISubmit, UICancel, UITabRight and UITabLeft closes one announcement; the menu waits meanwhile.
        [Fact]
        public void UnlockAnnouncementsQueueAndCloseOneByOne()
        {
            Boot();
            SaveSystem.saveFile.Ann_CastleUnlocked = 1;
            SaveSystem.saveFile.Ann_LibraryUnlocked = 1;
            SaveSystem.saveFile.Ann_SMUnlocked = 1;
            SaveSystem.saveFile.Ann_StoryComplete = 1;
            // The flags are saved and the game restarted, so the announcement queue is built from
            // the file on disk.
            SaveSystem.Save();
            Restart();
            foreach ((string body, string close) in new[] { ("The Castle Grounds", "UISubmit"), ("The Library", "UICancel"),
                                                               ("The Sword Maiden", "UITabRight"), ("You have reached", "UITabLeft") })
            {
                Game.Execute("seconds 2");
                Assert.Contains("[textBody] " + body, Game.Show());
                // While an announcement is open, the menu refuses clicks. After the fourth one
                // closes, no textBody is left and stats opens.
                Assert.StartsWith("No active button", Click("stats", "frames 10"));
                Game.Execute("press " + close);
            }
            Game.Execute("seconds 1");
            Assert.DoesNotContain("[textBody]", Game.Show());
            Assert.Equal("", Click("stats", "frames 10"));
        }

        // A locked stage or character cannot be chosen; the first Play goes to the story intro instead.
        [Fact]
        public void LockedChoicesCannotBePickedAndTheFirstPlayRunsTheStory()
        {
            Boot();
            // Only stage 2 is unlocked, so the Sword Maiden and stage 3 refuse clicks while stage
            // 2 is accepted. The selection stays on the default Witch.
            SaveSystem.saveFile.StageLock_02 = 1;
            SaveSystem.saveFile.FirstTimePlay = 1;
            Click("play", "frames 10");
            Game.Execute("seconds 1");
            Assert.StartsWith("No active button", Click("buttonSwordMaiden", "frames 10"));
            Assert.StartsWith("No active button", Click("buttonStage03", "frames 10"));
            Assert.Equal("", Click("buttonStage02", "frames 10"));
            Assert.Contains("[tv_StageName] Castle Grounds", Game.Show());
            Assert.Equal(WitchThiefBehaviour.PlayerSelection.Witch, WitchThiefBehaviour.currentPlayerSelection);

            Click("backButton", "frames 10");
            // After lockAll, "play" loads the story intro and FirstTimePlay reads 1 again. Locking
            // therefore clears the flag, and the story path sets it.
            Click("lockAll", "frames 10");
            Click("play", "frames 10");
            Assert.Equal(1, SaveSystem.saveFile.FirstTimePlay);
            Assert.Equal("StoryIntroSequence", WitchThiefBehaviour.currentStageLoadName);
        }

        // A death costs the stage's tally the revive score, as it costs the HUD's score; the high score stays.
        [Fact]
        public void ADeathCostsTheTallyWhatItCostsTheHud()
        {
            Play();
            Shoot(1.2f);
            Shoot();
            Run("click continueButton", "seconds 5");
            int hud = WitchThiefBehaviour.currentScore;
            // Graze first, then die. The revive costs 1000, so the HUD shows grazeScore minus 1000
            // and the tally must show the same figure.
            Assert.Equal(WitchThiefBehaviour.grazeScore - 1000, hud);
            WalkToTheEnd();
            Assert.Contains("[value_TotalScore] " + hud, Game.Show());
            // The overall high score stays 0 after this run.
            Assert.Equal(0, SaveSystem.saveFile.totalHighscore);
        }

        // An empty save file starts a fresh save; one of an older version is wiped with the settings, which start anew.
        [Fact]
        public void BadSaveFilesStartAnew()
        {
            Boot();
            string save = Path.Combine(dataPath, "0", "SavedGames.WTsave");
            // An empty file must be replaced at boot by a fresh save with content.
            File.WriteAllBytes(save, new byte[0]);
            Restart();
            Assert.True(new FileInfo(save).Length > 0);

            SaveSystem.saveFile.StageLock_03 = 1;
            PlayerPrefs.SetInt("ToggleCamShake", 0);
            using (FileStream file = File.Create(save))
            {
#pragma warning disable SYSLIB0011
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new SaveFile { version = 4, StageLock_03 = 1 });
#pragma warning restore SYSLIB0011
            }
            Restart();
            Assert.Equal(0, SaveSystem.saveFile.StageLock_03);
            Assert.Equal(1, PlayerPrefs.GetInt("ToggleCamShake"));
            Assert.True(OptionsInterface.camShakeOn);
        }

        // A damaged (cut short) save file starts a fresh save, written over it, as an empty one does.
        [Fact]
        public void ADamagedSaveFileStartsAnew()
        {
            Boot();
            SaveSystem.saveFile.StageLock_03 = 1;
            SaveSystem.Save();
            string save = Path.Combine(dataPath, "0", "SavedGames.WTsave");
            long length = new FileInfo(save).Length;
            // The file is cut to half its length. Boot must replace it with a fresh save (the
            // unlock gone) of the full original length, and still reach the main menu.
            using (FileStream file = File.Open(save, FileMode.Open)) file.SetLength(length / 2);
            Restart();
            Assert.Equal(0, SaveSystem.saveFile.StageLock_03);
            Assert.Equal(length, new FileInfo(save).Length);
            Assert.True(Showing("[Text] play"));
        }
    }
}
