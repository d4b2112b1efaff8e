/*
 * Runs the start-up sequence for saved data and player settings. It loads the save, writes default
 * values for every option key the first time the game runs, makes sure the stored resolution is
 * usable, and then applies audio, controls, game and graphics options through the shared options
 * interface. All settings live in PlayerPrefs under string keys, so the key names written in
 * FirstTimeSetup must match the ones the options code reads. The order in Start matters because
 * the options are applied only after the defaults and the resolution check have been written.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WitchThief
{
    public class GameInitializer : MonoBehaviour
    {
        private void Start()
        {
            SaveSystem.Load();
            // A missing FirstTimeSetup key reads as 0, so a fresh install or cleared PlayerPrefs
            // gets the defaults. Once the flag is 1 the defaults are not written again and the
            // user's changes are kept.
            if (PlayerPrefs.GetInt("FirstTimeSetup", 0) == 0) { FirstTimeSetup(); }

            SetupPlayerPrefs();
            CheckResolution();

            LoadPlayerPrefs();
        }

        private void FirstTimeSetup()
        {
            // The flag is written first. Everything below only overwrites keys, so running this
            // again would reset every listed setting to these values.
            PlayerPrefs.SetInt("FirstTimeSetup", 1);

            // The starting resolution copies the screen's current mode rather than a fixed size,
            // so a 2560x1440 desktop starts at 2560x1440.
            PlayerPrefs.SetInt("ResolutionX", Screen.currentResolution.width);
            PlayerPrefs.SetInt("ResolutionY", Screen.currentResolution.height);
            PlayerPrefs.SetFloat("RenderScale", 100.0f);

            PlayerPrefs.SetInt("ScreenMode", 0);

            PlayerPrefs.SetInt("TargetFPS", 60);

            PlayerPrefs.SetInt("TextureQuality", 0);
            PlayerPrefs.SetInt("ShadowQuality", 0);
            PlayerPrefs.SetInt("AAQuality", 0);
            PlayerPrefs.SetInt("DoFMode", 1);
            PlayerPrefs.SetInt("MotionBlurQuality", 1);

            PlayerPrefs.SetInt("BulletDropdown", 3);

            PlayerPrefs.SetInt("ToggleFocus", 0);
            PlayerPrefs.SetInt("ToggleShooting", 0);
            PlayerPrefs.SetInt("ToggleAutobomb", 0);
            PlayerPrefs.SetInt("ToggleCamShake", 1);
            PlayerPrefs.SetInt("AutoAim", 3);
            // 0 - Off, 1 - Light, 2 - Medium, 3 - Strong

            PlayerPrefs.SetInt("DisableFlashes", 0);
            PlayerPrefs.SetInt("ShowHitBox", 0);

            PlayerPrefs.SetFloat("VolumeMaster", 100.0f);
            PlayerPrefs.SetFloat("VolumeAmbience", 100.0f);
            PlayerPrefs.SetFloat("VolumeMusic", 100.0f);
            PlayerPrefs.SetFloat("VolumeSFX", 100.0f);
            PlayerPrefs.SetFloat("VolumeUI", 100.0f);
            PlayerPrefs.SetFloat("VolumeVoices", 100.0f);

            PlayerPrefs.SetInt("ToggleInvertY", 0);
            PlayerPrefs.SetInt("ToggleInvertH", 0);

            PlayerPrefs.SetFloat("SensitivityMouse", 1.1f);
            PlayerPrefs.SetFloat("SensitivityCLook", 1.0f);
        }

        private void SetupPlayerPrefs()
        {
            PlayerPrefs.GetInt("ResolutionX", 1920);
            PlayerPrefs.GetInt("ResolutionY", 1080);
            PlayerPrefs.GetFloat("RenderScale", 100.0f);

            PlayerPrefs.GetInt("ScreenMode", 0);

            PlayerPrefs.GetInt("TargetFPS", 60);

            PlayerPrefs.GetInt("TextureQuality", 0);
            PlayerPrefs.GetInt("ShadowQuality", 0);
            PlayerPrefs.GetInt("AAQuality", 0);
            PlayerPrefs.GetInt("DoFMode", 1);
            PlayerPrefs.GetInt("MotionBlurQuality", 1);

            PlayerPrefs.GetInt("BulletDropdown", 3);

            PlayerPrefs.GetInt("ToggleFocus", 0);
            PlayerPrefs.GetInt("ToggleShooting", 0);
            PlayerPrefs.GetInt("ToggleAutobomb", 0);
            PlayerPrefs.GetInt("ToggleCamShake", 1);
            PlayerPrefs.GetInt("AutoAim", 3);
            // 0 - Off, 1 - Light, 2 - Medium, 3 - Strong

            PlayerPrefs.GetInt("DisableFlashes", 0);
            PlayerPrefs.GetInt("ShowHitBox", 0);

            PlayerPrefs.GetFloat("VolumeMaster", 100.0f);
            PlayerPrefs.GetFloat("VolumeAmbience", 100.0f);
            PlayerPrefs.GetFloat("VolumeMusic", 100.0f);
            PlayerPrefs.GetFloat("VolumeSFX", 100.0f);
            PlayerPrefs.GetFloat("VolumeUI", 100.0f);
            PlayerPrefs.GetFloat("VolumeVoices", 100.0f);

            PlayerPrefs.GetInt("ToggleInvertY", 0);
            PlayerPrefs.GetInt("ToggleInvertH", 0);

            PlayerPrefs.GetFloat("SensitivityMouse", 1.1f);
            PlayerPrefs.GetFloat("SensitivityCLook", 1.0f);
        }

        private void LoadPlayerPrefs()
        {
            // Each category is applied from the PlayerPrefs values settled above. This runs last
            // in Start so the first-run defaults and the corrected resolution are what get
            // applied.
            WitchThiefBehaviour.optionsInterface.ApplyAudioOptions();
            WitchThiefBehaviour.optionsInterface.ApplyControlsOptions();
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
        }

        /// <summary>
        /// Guards against a stored width or height under 100 pixels, for instance a stored 0.
        /// Either case resets both axes to 1920x1080 and reapplies the resolution at once. When a
        /// key is absent its fallback is the screen's current size, which normally passes the
        /// check.
        /// </summary>
        private void CheckResolution()
        {
            if (PlayerPrefs.GetInt("ResolutionX", Screen.currentResolution.width) < 100)
            {
                PlayerPrefs.SetInt("ResolutionX", 1920);
                PlayerPrefs.SetInt("ResolutionY", 1080);
                WitchThiefBehaviour.optionsInterface.ApplyResolution();
            }
            if (PlayerPrefs.GetInt("ResolutionY", Screen.currentResolution.height) < 100)
            {
                PlayerPrefs.SetInt("ResolutionX", 1920);
                PlayerPrefs.SetInt("ResolutionY", 1080);
                WitchThiefBehaviour.optionsInterface.ApplyResolution();
            }
        }
    }
}
