using System;
using System.IO;
using System.Linq;
using GameHost;
using UnityEngine;
using WitchThief.Options;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WitchThief.Tests
{
    // Every test starts the game afresh, as `dotnet run --project host` does, on its own data folder.
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// A new folder per test, so prefs and saves written by one test never reach another.
        /// Dispose deletes it with everything in it.
        /// </summary>
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "witchthief-tests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            // This has to be set before Boot runs, so that the prefs file lands in this test's
            // folder, where the first Boot test reads it.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            SaveSystem.saveFile = null; // nothing of an earlier run stays in memory
            // A static flag outlives the test before, so every test starts with cheats off.
            WitchThiefBehaviour.cheatsEnabled = false;
        }

        protected void Boot(int frames = 5)
        {
            Game.Boot();
            Game.Execute("frames " + frames);
        }

        // Starts a stage from the main menu's character select, as a player who has seen the story intro does.
        protected void Play(string character = "buttonWitch", string difficulty = "buttonNormal", string stage = "buttonStage01")
        {
            Boot();
            // This is set only after Boot, because the constructor cleared saveFile and Boot gives
            // it again.
            SaveSystem.saveFile.FirstTimePlay = 1;
            foreach (string button in new[] { "play", character, difficulty, stage, "startButton" })
            {
                // A click answers "" when it finds the button. Any other answer fails the test at
                // the button that went wrong.
                Assert.Equal("", Game.Execute("click " + button));
                // Thirty frames let each menu screen come up before the next click.
                Game.Execute("frames 30");
            }
            Game.Execute("seconds 8");
        }

        // Types each command; spawn, click and set must find what they name.
        protected static void Type(params string[] commands)
        {
            foreach (string c in commands) Assert.Equal("", Game.Execute(c));
        }

        // What the game logs while act runs.
        protected static string Logged(Action act)
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            // Console.Out is put back in finally, so an act that throws doesn't leave later output
            // going into this log.
            try { act(); }
            finally { Console.SetOut(console); }
            return log.ToString();
        }

        // How many of a prefab's copies are in the scene.
        protected static int Count(string prefab) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == prefab + "(Clone)"); }

        public void Dispose()
        {
            Directory.Delete(dataPath, true);
        }
    }

    public class Boot : GameTest
    {
        [Fact]
        public void FirstBootWritesTheSettingsFileAndAppliesIt()
        {
            Boot();
            string prefs = File.ReadAllText(Path.Combine(dataPath, "prefs"));
            Assert.Contains("FirstTimeSetup\tint\t1", prefs);
            Assert.Contains("ToggleCamShake\tint\t1", prefs);
            Assert.True(OptionsInterface.camShakeOn);
            Assert.Equal(OptionsInterface.AutoAimMode.Soft, OptionsInterface.currentAutoAim);
            Assert.Contains("[Text] play", Game.Show());
        }

        [Fact]
        public void LaterBootsKeepTheSettingsAndFixABadResolution()
        {
            Directory.CreateDirectory(dataPath);
            PlayerPrefs.SetInt("FirstTimeSetup", 1);
            PlayerPrefs.SetInt("ToggleCamShake", 0);
            // 40 is a width the boot replaces: afterwards both the pref and the applied resolution
            // read 1920.
            PlayerPrefs.SetInt("ResolutionX", 40);
            Boot();
            Assert.False(OptionsInterface.camShakeOn);
            Assert.Equal(1920, PlayerPrefs.GetInt("ResolutionX"));
            Assert.Equal(1920, OptionsInterface.applicationResolution.width);
        }
    }
}
