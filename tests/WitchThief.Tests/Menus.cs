using System;
using System.IO;
using GameHost;
using UnityEngine;
using WitchThief.Options;
using Xunit;

namespace WitchThief.Tests
{
    public abstract class MenuTest : GameTest
    {
        // Starts the game again on the same data folder, as a second run of the program does: nothing kept in memory.
        protected void Restart()
        {
            SaveSystem.saveFile = null;
            Boot(60);
        }
    }

    // The menu and meta jobs (J2-J11), each driven through the main menu as a player types it.
    public class Menus : MenuTest
    {
        static string Click(string button)
        {
            string result = Game.Execute("click " + button);
            Game.Execute("seconds 1");
            return result;
        }

        static bool Showing(string text) { return Game.Show().Contains(text); }


        [Fact]
        public void J2_MainMenuPagesOpenAndComeBack()
        {
            Boot(60);
            SaveSystem.saveFile.FirstTimePlay = 1;
            foreach (string page in new[] { "options", "stats", "credits", "play" })
            {
                Assert.Equal("", Click(page));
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
            Game.Execute("set screenModeDropdown 1");
            Game.Execute("set shadowQualityDropdown 2");
            Click("audioTabButton");
            Game.Execute("set volMusicSlider 40");
            Assert.True(Showing("[Text] 40 %"));
            Click("gameTabButton");
            Game.Execute("set autoAimDropdown 3");
            Game.Execute("set toggleFocus on");
            Game.Execute("set setLanguageDropdown 1");
            Click("controlsTabButton");
            Game.Execute("set toggleInvertY on");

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
            Assert.Equal("", Click("buttonResetSave"));
            Assert.Equal("", Click("buttonResetSaveConfirm"));
            Assert.Equal(0, SaveSystem.saveFile.StageLock_05);
            Assert.Equal(1, SaveSystem.saveFile.option_AutoAim);
            Assert.True(Showing("[Text] play"));
        }

        [Fact]
        public void J5_RebindingShootKeepsTheNewKeyAfterARestart()
        {
            Boot(60);
            Click("options");
            Click("controlsTabButton");
            Click("k_ShootButton");
            Game.Execute("press UICancel");
            Assert.True(Showing("[Text] J"));
            Click("k_ShootButton");
            Game.Execute("key L");
            Assert.True(Showing("[Text] L"));
            Assert.False(Showing("[Text] J"));

            Restart();
            Click("options");
            Click("controlsTabButton");
            Assert.True(Showing("[Text] L"));
        }

        [Fact]
        public void J6_TheSaveFileKeepsUnlocksAndStatsAcrossRuns()
        {
            Boot(60);
            Click("unlockAll");
            SaveSystem.saveFile.stat_DeathsPlayerTotal = 7;
            SaveSystem.Save();

            Restart();
            Assert.Equal(1, SaveSystem.saveFile.SwordMaidenUnlocked);
            Assert.Equal(1, SaveSystem.saveFile.StageLock_04);
            Click("stats");
            Assert.True(Showing("[tv_DeathsPlayerTotal] 7"));
        }

        [Fact]
        public void J11_TheSaveAndStatsBelongToTheSteamUser()
        {
            Environment.SetEnvironmentVariable("STEAM_ID", "76561198000000042");
            try
            {
                Boot(60);
                Click("unlockAll");
                Assert.True(File.Exists(Path.Combine(dataPath, "76561198000000042", "SavedGames.WTsave")));
                Environment.SetEnvironmentVariable("STEAM_ID", "76561198000000043");
                Restart();
                Assert.Equal(0, SaveSystem.saveFile.SwordMaidenUnlocked);
            }
            finally { Environment.SetEnvironmentVariable("STEAM_ID", null); }
        }
    }

    // The rules and error paths the menu jobs rest on.
    public class MenuRules : MenuTest
    {
        static string Click(string button)
        {
            string result = Game.Execute("click " + button);
            Game.Execute("frames 10");
            return result;
        }

        // Each of UISubmit, UICancel, UITabRight and UITabLeft closes one announcement; the menu waits meanwhile.
        [Fact]
        public void UnlockAnnouncementsQueueAndCloseOneByOne()
        {
            Boot();
            SaveSystem.saveFile.Ann_CastleUnlocked = 1;
            SaveSystem.saveFile.Ann_LibraryUnlocked = 1;
            SaveSystem.saveFile.Ann_SMUnlocked = 1;
            SaveSystem.saveFile.Ann_StoryComplete = 1;
            SaveSystem.Save();
            Restart();
            foreach ((string body, string close) in new[] { ("The Castle Grounds", "UISubmit"), ("The Library", "UICancel"),
                                                               ("The Sword Maiden", "UITabRight"), ("You have reached", "UITabLeft") })
            {
                Game.Execute("seconds 2");
                Assert.Contains("[textBody] " + body, Game.Show());
                Assert.StartsWith("No active button", Click("stats"));
                Game.Execute("press " + close);
            }
            Game.Execute("seconds 1");
            Assert.DoesNotContain("[textBody]", Game.Show());
            Assert.Equal("", Click("stats"));
        }

        // A locked stage or character cannot be chosen; the first Play goes to the story intro instead.
        [Fact]
        public void LockedChoicesCannotBePickedAndTheFirstPlayRunsTheStory()
        {
            Boot();
            SaveSystem.saveFile.StageLock_02 = 1;
            SaveSystem.saveFile.FirstTimePlay = 1;
            Click("play");
            Game.Execute("seconds 1");
            Assert.StartsWith("No active button", Click("buttonSwordMaiden"));
            Assert.StartsWith("No active button", Click("buttonStage03"));
            Assert.Equal("", Click("buttonStage02"));
            Assert.Contains("[tv_StageName] Castle Grounds", Game.Show());
            Assert.Equal(WitchThiefBehaviour.PlayerSelection.Witch, WitchThiefBehaviour.currentPlayerSelection);

            Click("backButton");
            Click("lockAll");
            Click("play");
            Assert.Equal(1, SaveSystem.saveFile.FirstTimePlay);
            Assert.Equal("StoryIntroSequence", WitchThiefBehaviour.currentStageLoadName);
        }

        // An empty save file starts a fresh save; one of an older version is wiped with the settings, which start anew.
        [Fact]
        public void BadSaveFilesStartAnew()
        {
            Boot();
            string save = Path.Combine(dataPath, "0", "SavedGames.WTsave");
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
    }
}
