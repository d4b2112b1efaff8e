// The scenes of the build, made of plain objects carrying the game's real components (placeholder content, no art).
using InputManager = Rewired.InputManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using WitchThief;
using WitchThief.Options;

namespace GameHost
{
    public static class SceneBuilders
    {
        public static void Register()
        {
            UnityEngine.Host.AddScene("MainMenu", 0, MainMenu);
            UnityEngine.Host.AddScene("BlankLoadScreen", 1, () => { });
        }

        // What every scene starts with: options first (other Awakes read them), the managers that keep themselves
        // across loads, input, the event system and the game's UI.
        static GUI_GUIManager Managers()
        {
            new GameObject("OptionsInterface").AddComponent<OptionsInterface>().defaultProfile = ScriptableObject.CreateInstance<PostProcessingProfile>();
            new GameObject("GameInitializer").AddComponent<GameInitializer>();
            Placeholders.Fill(new GameObject("AudioController").AddComponent<AudioController>());
            GameObject loading = Placeholders.Ui("LoadingScreen", null);
            loading.AddComponent<Canvas>();
            Placeholders.Fill(loading.AddComponent<LoadingScreenManager>());
            MetaGameContainer meta = new GameObject("MetaGameContainer").AddComponent<MetaGameContainer>();
            meta.characterWitch = Resources.Load<Player>("Characters/Witch");
            meta.characterWizard = Resources.Load<Player>("Characters/Wizard");
            meta.characterSwordMaiden = Resources.Load<Player>("Characters/SwordMaiden");
            meta.characterDollMaker = Resources.Load<Player>("Characters/DollMaker");
            new GameObject("Rewired Input Manager").AddComponent<InputManager>().defaultKeyboardMaps.Add(Prefabs.DefaultKeyboardMap());
            new GameObject("SteamManager").AddComponent<SteamManager>();
            new GameObject("EventSystem").AddComponent<EventSystem>();

            GameObject ui = Placeholders.Ui("GameUI", null);
            ui.AddComponent<Canvas>();
            GUI_GUIManager gui = ui.AddComponent<GUI_GUIManager>();
            Placeholders.Fill(gui);
            gui.gameUI.gameObject.AddComponent<Canvas>();
            SliderRanges(gui.pauseUI.optionsUI);
            foreach (Component page in new Component[] { gui.pauseUI, gui.screenshotUI, gui.tutorialUI, gui.pauseUI.optionsUI })
                page.gameObject.SetActive(false);
            return gui;
        }

        // The ranges the options sliders were given in the editor.
        static void SliderRanges(GUI_Options options)
        {
            foreach (Slider s in new[] { options.renderScaleSlider, options.volMasterSlider, options.volAmbienceSlider, options.volMusicSlider,
                                         options.volSfxSlider, options.volUiSlider, options.volVoicesSlider })
                s.maxValue = 100f;
            options.targetFrameSlider.maxValue = 144f;
            options.mouseSensitivitySlider.maxValue = 10f;
            options.c_LookSensitivitySlider.maxValue = 10f;
        }

        static void MainMenu()
        {
            Managers().gameUI.gameObject.SetActive(false); // the menu shows no HUD
            GameObject canvas = Placeholders.Ui("MainMenu", null);
            canvas.AddComponent<Canvas>();
            GUI_MainMenuManager menu = canvas.AddComponent<GUI_MainMenuManager>();
            Placeholders.Fill(menu);
            SliderRanges(menu.guiOptions);
            foreach (Component page in new Component[] { menu.guiOptions, menu.guiCharacterSelect, menu.guiStats, menu.guiCredits })
                page.gameObject.SetActive(false);
            menu.curtain.gameObject.SetActive(false);
        }
    }
}
