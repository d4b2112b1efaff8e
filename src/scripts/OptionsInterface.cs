/*
 * Reads the stored options and applies them. Values come from PlayerPrefs, using each call's
 * default when a key is missing, except auto aim, which comes from SaveSystem.saveFile.
 * ApplyControlsOptions and ApplyGameOptions only fill the static fields that other scripts read.
 * The audio, graphics and resolution methods push values to the mixer, Screen, QualitySettings and
 * the post processing profile. Awake registers the instance as optionsInterface.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;

namespace WitchThief.Options
{
    // Applies the options kept in PlayerPrefs and the save file to the game.
    // Its GameObject must wake before the other scripts that call it.
    public class OptionsInterface : WitchThiefBehaviour
    {
        /// <summary>
        /// PlayerPrefs stores these as ints. Only FullScreen is tested, so Windowed and Borderless
        /// both give windowed mode.
        /// </summary>
        public enum ScreenModes { FullScreen = 0, Windowed = 1, Borderless = 2 };
        /// <summary>
        /// The saved int is cast straight to this enum, so the member order must match the stored
        /// numbers.
        /// </summary>
        public enum AutoAimMode { Off, Soft, Strong, Absolute };

        #region Graphics
        public static int resolutionDropdownValue;
        /// <summary>
        /// Filled by ApplyResolution.
        /// </summary>
        public static Resolution applicationResolution;

        [Tooltip("The post processing profile the game cameras use.")]
        public PostProcessingProfile defaultProfile;
        #endregion

        #region Game
        public static AutoAimMode currentAutoAim;
        public static bool toggleFocus;
        public static bool toggleShooting;
        public static bool autoBombOnDeath;
        public static bool camShakeOn;
        public static bool disableFlashes;
        public static bool showHitbox;
        #endregion

        #region Controls
        public static float mouseSensitivity;
        public static float cLookSensitivity;
        public static bool toggleInvertH;
        public static bool toggleInvertY;
        #endregion

        void Awake()
        {
            optionsInterface = this;
        }

        #region Apply
        public void ApplyAudioOptions()
        {
            // Each slider defaults to 100 when no key exists, which gives the group's base level.
            AudioController.audioMix.SetFloat("VolumeMaster", VolumeToDecibels(PlayerPrefs.GetFloat("VolumeMaster", 100), AudioController.volMasterBase));
            AudioController.audioMix.SetFloat("VolumeAmbience", VolumeToDecibels(PlayerPrefs.GetFloat("VolumeAmbience", 100), AudioController.volAmbienceBase));
            AudioController.audioMix.SetFloat("VolumeMusic", VolumeToDecibels(PlayerPrefs.GetFloat("VolumeMusic", 100), AudioController.volMusicBase));
            AudioController.audioMix.SetFloat("VolumeSFX", VolumeToDecibels(PlayerPrefs.GetFloat("VolumeSFX", 100), AudioController.volSfxBase));
            AudioController.audioMix.SetFloat("VolumeUI", VolumeToDecibels(PlayerPrefs.GetFloat("VolumeUI", 100), AudioController.volUiBase));
            AudioController.audioMix.SetFloat("VolumeVoices", VolumeToDecibels(PlayerPrefs.GetFloat("VolumeVoices", 100), AudioController.volVoicesBase));
        }

        public void ApplyControlsOptions()
        {
            mouseSensitivity = PlayerPrefs.GetFloat("SensitivityMouse", 1.1f);
            cLookSensitivity = PlayerPrefs.GetFloat("SensitivityCLook", 1.0f);
            // Toggles are stored as ints, and Convert.ToBoolean turns any nonzero value into true.
            toggleInvertH = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleInvertH", 0));
            toggleInvertY = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleInvertY", 0));
        }

        public void ApplyGameOptions()
        {
            currentAutoAim = (AutoAimMode)SaveSystem.saveFile.option_AutoAim;
            toggleFocus = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleFocus", 0));
            toggleShooting = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleShooting", 0));
            autoBombOnDeath = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleAutobomb", 0));
            // Camera shake defaults to on, while the other toggles default to off.
            camShakeOn = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleCamShake", 1));
            disableFlashes = Convert.ToBoolean(PlayerPrefs.GetInt("DisableFlashes", 0));
            showHitbox = Convert.ToBoolean(PlayerPrefs.GetInt("ShowHitBox", 0));
        }

        public void ApplyGraphicsOptions()
        {
            // Any stored mode other than 0 gives windowed.
            Screen.fullScreen = PlayerPrefs.GetInt("ScreenMode", (int)ScreenModes.FullScreen) == (int)ScreenModes.FullScreen;
            Application.targetFrameRate = PlayerPrefs.GetInt("TargetFPS", 60);

            // Stored as a percentage, so 75 gives 0.75 on both axes.
            float renderScale = PlayerPrefs.GetFloat("RenderScale", 100) / 100f;
            ScalableBufferManager.ResizeBuffers(renderScale, renderScale);

            // 0 is the highest quality
            QualitySettings.masterTextureLimit = PlayerPrefs.GetInt("TextureQuality", 0);
            // 0 gives all shadows, 1 gives hard shadows only, and any other value, such as 2,
            // disables them.
            int shadowQuality = PlayerPrefs.GetInt("ShadowQuality", 0);
            if (shadowQuality == 0)
            {
                QualitySettings.shadows = ShadowQuality.All;
            }
            else if (shadowQuality == 1)
            {
                QualitySettings.shadows = ShadowQuality.HardOnly;
            }
            else
            {
                QualitySettings.shadows = ShadowQuality.Disable;
            }

            // 0 is off
            defaultProfile.antialiasing.enabled = PlayerPrefs.GetInt("AAQuality", 0) != 0;
            // Depth of field and motion blur default to on, unlike antialiasing.
            defaultProfile.depthOfField.enabled = PlayerPrefs.GetInt("DoFMode", 1) != 0;
            defaultProfile.motionBlur.enabled = PlayerPrefs.GetInt("MotionBlurQuality", 1) != 0;
        }

        public void ApplyResolution()
        {
            // Falls back to the display's current resolution when no size has been stored.
            applicationResolution.width = PlayerPrefs.GetInt("ResolutionX", Screen.currentResolution.width);
            applicationResolution.height = PlayerPrefs.GetInt("ResolutionY", Screen.currentResolution.height);

            // Uses the same full screen rule as ApplyGraphicsOptions: only stored mode 0 gives
            // full screen.
            Screen.SetResolution(applicationResolution.width, applicationResolution.height,
                                 PlayerPrefs.GetInt("ScreenMode", (int)ScreenModes.FullScreen) == (int)ScreenModes.FullScreen);
        }
        #endregion

        #region Helpers
        // Slider percentage (0-100) to mixer decibels, 100% being the group's base level.
        float VolumeToDecibels(float volumePercent, float baseDecibels)
        {
            // Log10 of 0 is negative infinity, so zero or less returns -80 dB, the mixer's floor.
            if (volumePercent <= 0)
            {
                return -80f;
            }
            // Example with base 0: 50% gives about -6.02 dB and 1% gives -40 dB. A tiny value
            // clamps to -80, and 200% gives about +6.02.
            return Mathf.Max(-80f, baseDecibels + 20f * Mathf.Log10(volumePercent / 100f));
        }
        #endregion
    }
}
