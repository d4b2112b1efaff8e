/*
 * Drives the options screen. It has four tab panels (graphics, audio, game, controls), and their
 * widgets write each change to PlayerPrefs or the save file, then ask the shared options interface
 * to reapply that group of settings. It also runs a keyboard and controller rebinding flow built
 * on Rewired's InputMapper. Tab clicks switch panels and start OptionsSetup, which reads stored
 * values back into the widgets while the settingUp flag holds off save-file writes. A rebind click
 * stores the target action and element map in fields, opens the new-input overlay and starts the
 * mapper; OnInputMapped or OnInputCanceled later close the overlay and redraw the key labels
 * through RefreshButtonGlyphs. Update handles cancel, tab cycling, slider nudging and scrolling
 * each frame, and LateUpdate records the selection so Update can tell when a tab button has just
 * become selected.
 */
using System.Linq;
using UnityEngine;
using static WitchThief.SaveSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WitchThief.Options;
using I2.Loc;
using Rewired;

namespace WitchThief
{
    public class GUI_Options : GUIBehaviour
    {
        /// <summary>
        /// When true, the back button moves the selection to the pause menu's resume button and
        /// deactivates this object; when false it asks the menu manager to go to the main menu page
        /// instead.
        /// </summary>
        public bool inGameUI = false;
        /// <summary>
        /// Tint for tab buttons whose panel is not shown; the current tab gets tabDownColour. Each
        /// main-tab click repaints all four main tabs, so exactly one of them carries the down
        /// colour afterwards.
        /// </summary>
        public Color tabUpColour;
        public Color tabDownColour;

        ///Buttons
        public Button backButton;
        /// <summary>
        /// Main tabs, each wired in Start to the matching TabClick method; Update also triggers
        /// those methods when one of these buttons newly becomes the selection.
        /// </summary>
        public Button graphicsTabButton;
        public Button audioTabButton;
        public Button gameTabButton;
        public Button controlsTabButton;
        /// <summary>
        /// Sub-tabs inside the controls panel; they switch between the keyboard and controller
        /// panels without touching the main tabs.
        /// </summary>
        public Button controlsKeyboardTabButton;
        public Button controlsControllerTabButton;

        //Panels
        public RectTransform graphicsPanel;
        public RectTransform audioPanel;
        public RectTransform gamePanel;
        public RectTransform controlsPanel;
        /// <summary>
        /// Overlay shown while a rebind waits for input. While it is active, Update clears the
        /// selection every frame and counts down the rebind timer instead of running normal
        /// navigation.
        /// </summary>
        public RectTransform newInputPanel;
        public RectTransform controlsKeyboardPanel;
        public RectTransform controlsControllerPanel;

        //Slider
        float sliderStrength;

    #region Graphics

    [Header("Graphics")]
        [Header("Internal")]
        public RectTransform graphicsContentPanel;
        /// <summary>
        /// Limits handed to ScrollContentPanel each frame while the graphics panel is active.
        /// </summary>
        public float graphicsPanelMaxHeight;
        public float graphicsPanelMinHeight;

        [Header("Render Settings")]
        public Dropdown resolutionDropdown;
        Dropdown.OptionData resOptions;
        public Dropdown screenModeDropdown;
        public Slider renderScaleSlider;
        public Slider targetFrameSlider;
        public Button applyResolutionButton;
        /// <summary>
        /// Resolution chosen in the dropdown but not yet applied. ResolutionOptionChange fills it,
        /// LoadCurrentOptions resets it to the running resolution, and ApplyResolutionClick writes
        /// it to PlayerPrefs.
        /// </summary>
        Resolution res;


        [Header("Graphics Settings")]
        public Dropdown texQualityDropdown;
        public Dropdown shadowQualityDropdown;

        [Header("Post Processing")]
        public Dropdown AADropdown;
        public Dropdown DoFDropdown;
        public Button applyAllGraphicsButton;

    #endregion
    #region Audio

        public Slider volMasterSlider;
        public Slider volAmbienceSlider;
        public Slider volMusicSlider;
        public Slider volSfxSlider;
        public Slider volUiSlider;
        public Slider volVoicesSlider;

    #endregion
    #region Game

        [Header("Game")]
        public Dropdown bulletIndicatorDropdown;

        [Header("Game")]
        public Dropdown autoAimDropdown;
        public UISlideOption autoAimSlide;
        public Toggle toggleFocus;
        public Toggle toggleShoot;
        public Toggle toggleInvertY;
        public Toggle toggleInvertH;
        public Toggle toggleAutobomb;
        public Toggle toggleCamShake;
        public Toggle toggleDisableFlashes;
        public Toggle toggleHitbox;
        /// <summary>
        /// The reset button only opens a confirmation panel; the confirm button is what wipes the
        /// save and reloads the first scene, and the back button closes the panel again.
        /// </summary>
        public Button buttonResetSave;
        public Button buttonResetSaveConfirm;
        public Button buttonResetSaveBack;
        public RectTransform resetSavePanel;
        public Dropdown setLanguageDropdown;
        #endregion
    #region Controls

        [Header("CONTROLS")]
        [Header("Internal")]
        public RectTransform kmContentPanel;
        public RectTransform controllerContentPanel;
        /// <summary>
        /// Height limits for the two controls scroll areas, passed to ScrollContentPanel while each
        /// area is active.
        /// </summary>
        public float kmPanelMaxHeight;
        public float kmPanelMinHeight;
        public float controllerPanelMaxHeight;
        public float controllerPanelMinHeight;

        /// <summary>
        /// Label on the overlay naming the action or axis direction being rebound.
        /// </summary>
        public Text newInputPanelAction;
        /// <summary>
        /// Seconds left before a pending rebind is abandoned. It is set to 5 whenever listening
        /// starts and counted down in Update, which cancels the rebind once it reaches zero.
        /// </summary>
        float inputTimeoutTimer = 0;

        /// <summary>
        /// Binding and action picked by the last rebind click. OnInputMapped and OnInputCanceled
        /// log using action, so they depend on it having been set by the click that opened the
        /// overlay.
        /// </summary>
        ActionElementMap aem;
        InputAction action;

        /// <summary>
        /// Name of the controller element last written onto the controller shoot button.
        /// </summary>
        string elementIDName;

        public Button k_ResetDefaults;
        public Slider mouseSensitivitySlider;
        public Button k_MoveForwardsButton;
        public Button k_MoveBackwardsButton;
        public Button k_MoveLeftButton;
        public Button k_MoveRightButton;
        public Button k_ShootButton;
        public Button k_FocusButton;
        public Button k_DodgeButton;
        public Button k_TutorialButton;

        public Button k_LookLeft;
        public Button k_LookRight;

        public Slider c_LookSensitivitySlider;

        public Button c_MoveForwardsButton;
        public Button c_ShootButton;
        public Button c_FocusButton;
        public Button c_BombButton;
        public Button c_DodgeButton;
        public Button c_TutorialButton;

        #endregion

        /// <summary>
        /// Selection as it stood at the end of the previous frame, written in LateUpdate. Comparing
        /// it with selection in Update reveals a tab button that has just gained focus.
        /// </summary>
        GameObject selectionOld;
        /// <summary>
        /// Rewired helper that listens for the next pressed element and writes it into a controller
        /// map; its options and completion event are set once in Start.
        /// </summary>
        InputMapper inputMapper = new InputMapper();
        /// <summary>
        /// Starts true, so value-change callbacks fired before the first OptionsSetup finishes skip
        /// their save-file writes. Only the bullet indicator and auto-aim handlers check it.
        /// </summary>
        bool settingUp = true;

        /// <summary>
        /// Keyboard with id 0 among the player's Rewired controllers; null when none is assigned,
        /// which the map property below checks before looking anything up.
        /// </summary>
        private Rewired.Controller rewiredKeyboardController
        {
            get { return rewiredInput.controllers.GetController(ControllerType.Keyboard, 0); }
        }

        private Rewired.Controller rewiredMouseController
        {
            get { return rewiredInput.controllers.GetController(ControllerType.Mouse, 0); }
        }

        /// <summary>
        /// Joystick with id 0, of whatever make is connected; null when no joystick is assigned,
        /// which lets RefreshButtonGlyphs hide the controller panel.
        /// </summary>
        private Rewired.Controller rewiredX360Controller
        {
            get { return rewiredInput.controllers.GetController(ControllerType.Joystick, 0); }
        }

        /// <summary>
        /// Fetches the keyboard map in category "Default" and layout "Default". Each access does a
        /// fresh lookup, so a rebind or LoadDefaultMaps is seen on the next read without any cached
        /// copy going stale.
        /// </summary>
        private Rewired.ControllerMap controllerMapKeyboard
        {
            get
            {
                if (rewiredKeyboardController == null) return null;
                return rewiredInput.controllers.maps.GetMap(rewiredKeyboardController.type, rewiredKeyboardController.id, "Default", "Default");
            }
        }

        private Rewired.ControllerMap controllerMapMouse
        {
            get
            {
                if (rewiredMouseController == null) return null;
                return rewiredInput.controllers.maps.GetMap(rewiredMouseController.type, rewiredMouseController.id, "Default", "Default");
            }
        }

        /// <summary>
        /// Same lookup for the first joystick; null both when there is no joystick and when it has
        /// no map in that category and layout.
        /// </summary>
        private Rewired.ControllerMap controllerMapX360
        {
            get
            {
                if (rewiredX360Controller == null) return null;
                return rewiredInput.controllers.maps.GetMap(rewiredX360Controller.type, rewiredX360Controller.id, "Default", "Default");
            }
        }

        /// <summary>
        /// Wires every widget's listener, configures the mapper, loads saved bindings, paints the
        /// initial tab colours and fills the resolution dropdown. Unity runs Awake first, so the
        /// glyph refresh there draws bindings before userDataStore.Load and the one here redraws
        /// them after the saved ones are in place.
        /// </summary>
        void Start ()
        {
            //BUTTONS
            backButton.onClick.AddListener(backButtonClick);
            graphicsTabButton.onClick.AddListener(GraphicsTabClick);
            audioTabButton.onClick.AddListener(AudioTabClick);
            gameTabButton.onClick.AddListener(GameTabClick);
            controlsTabButton.onClick.AddListener(ControlsTabClick);
            controlsControllerTabButton.onClick.AddListener(ControlsControllerTabClick);
            controlsKeyboardTabButton.onClick.AddListener(ControlsKeyboardTabClick);

            // Sensitivity sliders report through their own handlers, which save and reapply
            // control options on every change.
            mouseSensitivitySlider.onValueChanged.AddListener(delegate { SensitivityMouseChange(); });
            k_MoveForwardsButton.onClick.AddListener(K_MoveForwardsClick);
            k_MoveBackwardsButton.onClick.AddListener(K_MoveBackwardsClick);
            k_MoveLeftButton.onClick.AddListener(K_MoveLeftClick);
            k_MoveRightButton.onClick.AddListener(K_MoveRightClick);
            k_ShootButton.onClick.AddListener(K_ShootClick);
            k_FocusButton.onClick.AddListener(K_FocusClick);
            k_DodgeButton.onClick.AddListener(K_DodgeClick);
            k_TutorialButton.onClick.AddListener(K_TutorialClick);
            k_LookLeft.onClick.AddListener(K_LookLeftClick);
            k_LookRight.onClick.AddListener(K_LookRightClick);
            k_ResetDefaults.onClick.AddListener(K_ResetDefaultsClick);

            c_LookSensitivitySlider.onValueChanged.AddListener(delegate { SensitivityCLookChange(); });
            c_ShootButton.onClick.AddListener(C_ShootClick);
            c_FocusButton.onClick.AddListener(C_FocusClick);
            c_BombButton.onClick.AddListener(C_BombClick);
            c_DodgeButton.onClick.AddListener(C_DodgeClick);
            c_TutorialButton.onClick.AddListener(C_TutorialClick);
            // Set up the Input Mapper to listen for input events
           
            inputMapper.options.timeout = 5f;
            inputMapper.options.ignoreMouseXAxis = true;
            inputMapper.options.ignoreMouseYAxis = true;
            inputMapper.options.defaultActionWhenConflictFound = InputMapper.ConflictResponse.Replace;
            // OnInputMapped runs once the mapper has captured an element and written it into the
            // map.
            inputMapper.InputMappedEvent += OnInputMapped;


            // Restores saved bindings before the labels are drawn, so the buttons show the
            // player's own keys rather than the defaults.
            Rewired.ReInput.userDataStore.Load();
            RefreshButtonGlyphs();

            // Graphics is the opening main tab and keyboard the opening controls sub-tab; the
            // colours here have to agree with which panels are shown first.
            graphicsTabButton.targetGraphic.color = tabDownColour;
            audioTabButton.targetGraphic.color = tabUpColour;
            gameTabButton.targetGraphic.color = tabUpColour;
            controlsTabButton.targetGraphic.color = tabUpColour;
            controlsKeyboardTabButton.targetGraphic.color = tabDownColour;
            controlsControllerTabButton.targetGraphic.color = tabUpColour;

            newInputPanel.gameObject.SetActive(false);

            //Graphics
            applyResolutionButton.onClick.AddListener(ApplyResolutionClick);
            applyAllGraphicsButton.onClick.AddListener(ApplyAllGraphicsClick);

            // Graphics widgets save and apply on every change, except the resolution dropdown,
            // which only stages a value until the Apply button is pressed.
            renderScaleSlider.onValueChanged.AddListener(delegate { RenderScaleOptionChange(); });
            targetFrameSlider.onValueChanged.AddListener(delegate { TargetFrameOptionChange(); });
            resolutionDropdown.onValueChanged.AddListener(delegate { ResolutionOptionChange(); });
            screenModeDropdown.onValueChanged.AddListener(delegate { ScreenModeOptionChange(); });
            
            texQualityDropdown.onValueChanged.AddListener(delegate { TexQualityOptionChange(); });
            shadowQualityDropdown.onValueChanged.AddListener(delegate { ShadowQualityOptionChange(); });

            DoFDropdown.onValueChanged.AddListener(delegate { DoFOptionChange(); });
            AADropdown.onValueChanged.AddListener(delegate { AAOptionChange(); });
            DoFDropdown.onValueChanged.AddListener(delegate { DoFOptionChange(); });

            //Audio
            volMasterSlider.onValueChanged.AddListener(delegate { VolumeChangeMaster(); });
            volAmbienceSlider.onValueChanged.AddListener(delegate { VolumeChangeAmbience(); });
            volMusicSlider.onValueChanged.AddListener(delegate { VolumeChangeMusic(); });
            volSfxSlider.onValueChanged.AddListener(delegate { VolumeChangeSFX(); });
            volUiSlider.onValueChanged.AddListener(delegate { VolumeChangeUI(); });
            volVoicesSlider.onValueChanged.AddListener(delegate { VolumeChangeVoices(); });

            //Game
            bulletIndicatorDropdown.onValueChanged.AddListener(delegate { BulletIndicatorOptionChange(); });
            autoAimDropdown.onValueChanged.AddListener(delegate { AutoAimOptionChange(); });
            toggleFocus.onValueChanged.AddListener(delegate { ToggleFocusOptionChange(); });
            toggleShoot.onValueChanged.AddListener(delegate { ToggleShootOptionChange(); });
            toggleAutobomb.onValueChanged.AddListener(delegate { ToggleAutoBombOptionChange(); });
            toggleInvertH.onValueChanged.AddListener(delegate { ToggleInvertHOptionChange(); });
            toggleInvertY.onValueChanged.AddListener(delegate { ToggleInvertYOptionChange(); });
            toggleCamShake.onValueChanged.AddListener(delegate { ToggleCamShakeOptionChange(); });
            toggleDisableFlashes.onValueChanged.AddListener(delegate { ToggleDisableFlashesOptionChange(); });
            toggleHitbox.onValueChanged.AddListener(delegate { ToggleShowHitboxOptionChange(); });
            // Lambdas and delegates are used because the UI events pass an argument that these
            // handlers do not take.
            buttonResetSave.onClick.AddListener(() => OpenResetDataPanel());
            buttonResetSaveConfirm.onClick.AddListener(() => ResetSaveData());
            buttonResetSaveBack.onClick.AddListener(() => CloseResetDataPanel());

            setLanguageDropdown.onValueChanged.AddListener(delegate { SetLanguageOptionChange(); });

            // Builds one "WIDTHxHEIGHT" entry per size. A size that repeats the entry just before
            // it is skipped, as happens when one size is listed at several refresh rates in a row;
            // only adjacent repeats are caught.
            resolutionDropdown.ClearOptions();
            for (int i = 0; i < Screen.resolutions.Length; i++)
            {
                if (i > 0 && Screen.resolutions[i].width == Screen.resolutions[i - 1].width && 
                    Screen.resolutions[i].height == Screen.resolutions[i - 1].height)
                {
                    continue;
                }
                if (Screen.resolutions[i].width == Screen.currentResolution.width)
                {
                    if (Screen.resolutions[i].height == Screen.currentResolution.height)
                    {
                        // options.Count before the Add is the index this entry is about to take.
                        // Example: sizes 1280x720@60, 1280x720@144 and 1920x1080@60 with the
                        // screen at 1920x1080 give two entries, and index 1 is recorded. If no
                        // size matches, the value stored earlier is left as it was.
                        OptionsInterface.resolutionDropdownValue = resolutionDropdown.options.Count;
                    }
                }
                // The text format has to stay in step with DeserializeRes, which splits on the
                // letter x to recover the two numbers.
                Dropdown.OptionData option = new Dropdown.OptionData(Screen.resolutions[i].width + "x" + Screen.resolutions[i].height);
                resolutionDropdown.options.Add(option);
            }
            // Assigning value fires ResolutionOptionChange when it differs, which parses the
            // selected text into res.
            resolutionDropdown.value = OptionsInterface.resolutionDropdownValue;
        }

        /// <summary>
        /// Applies all four option groups from stored values as soon as the object exists, before
        /// any tab has been opened or any widget loaded, then labels the rebind buttons from the
        /// current maps.
        /// </summary>
        void Awake()
        {
            WitchThiefBehaviour.optionsInterface.ApplyAudioOptions();
            WitchThiefBehaviour.optionsInterface.ApplyControlsOptions();
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();

            RefreshButtonGlyphs();
        }


        /// <summary>
        /// Each reopening of the screen starts on the graphics tab with its values reloaded. The
        /// one-second check skips this when the object is enabled as the scene loads, leaving Start
        /// to set up the first tab.
        /// </summary>
        void OnEnable()
        {
            if (Time.timeSinceLevelLoad > 1)
            {
                selection = graphicsTabButton.gameObject;
                GraphicsTabClick();
            }
        }

        /// <summary>
        /// Reapplies stored options, then one frame later copies PlayerPrefs and save-file values
        /// into the widgets and refreshes their labels. settingUp is raised before loading and
        /// lowered only after two more frames and an end of frame, so guarded handlers set off in
        /// that window skip the save file. Unguarded handlers still run and write the same values
        /// back.
        /// </summary>
        IEnumerator OptionsSetup()
        {
            WitchThiefBehaviour.optionsInterface.ApplyAudioOptions();
            WitchThiefBehaviour.optionsInterface.ApplyControlsOptions();
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
            settingUp = true;
            yield return null;
            LoadPlayerPrefOptions();
            LoadCurrentOptions();
            yield return null;
            yield return null;            
            yield return new WaitForEndOfFrame();
            settingUp = false;
            // Forces a layout pass so labels changed above are measured before the next draw.
            Canvas.ForceUpdateCanvases();
        }

        void Update()
        {
            //Cancel
            if (rewiredInput.GetButtonDown("UICancel"))
            {
                if (newInputPanel.gameObject.activeInHierarchy == true)
                {
                    OnInputCanceled();
                    // Returning ends this frame's Update, so the same press is not also handled as
                    // a move to the back button.
                    return;
                }
                else
                {
                    if (selection == backButton.gameObject)
                    {
                        backButtonClick();
                    }
                    else
                    {
                        selection = backButton.gameObject;
                    }
                }
            }

            #region Navigating Buttons

            //If a new input box is active, disable selection
            if (newInputPanel.gameObject.activeInHierarchy == true)
            {
                selection = null;

                //Decrement from timoeout timer, unless it's 0. In that case, close the panel.
                if (inputTimeoutTimer <= 0)
                {
                    OnInputCanceled();
                }
                else
                {
                    inputTimeoutTimer -= Time.deltaTime;
                }

                return;
            }

            // Tab buttons form a ring: right goes graphics, audio, game, controls and back to
            // graphics, and left runs the same ring backwards. Only selection changes here; the
            // panel switch happens further down when the new selection is noticed.
            if (rewiredInput.GetButtonDown("UITabRight"))
            {
                if (graphicsPanel.gameObject.activeInHierarchy == true)
                {
                    selection = audioTabButton.gameObject;
                }
                else if (audioPanel.gameObject.activeInHierarchy == true)
                {
                    selection = gameTabButton.gameObject;
                }
                else if (gamePanel.gameObject.activeInHierarchy == true)
                {
                    selection = controlsTabButton.gameObject;
                }
                else if (controlsPanel.gameObject.activeInHierarchy == true)
                {
                    selection = graphicsTabButton.gameObject;
                }
            }
            else if (rewiredInput.GetButtonDown("UITabLeft"))
            {
                if (graphicsPanel.gameObject.activeInHierarchy == true)
                {
                    selection = controlsTabButton.gameObject;
                }
                else if (audioPanel.gameObject.activeInHierarchy == true)
                {
                    selection = graphicsTabButton.gameObject;
                }
                else if (gamePanel.gameObject.activeInHierarchy == true)
                {
                    selection = audioTabButton.gameObject;
                }
                else if (controlsPanel.gameObject.activeInHierarchy == true)
                {
                    selection = gameTabButton.gameObject;
                }
            }

            #endregion

            if (selection != null)
            {
                //Adjust slider values if one is selected
                if (selection.GetComponent<Slider>())
                {
                    sliderStrength = Mathf.Lerp(0.05f, 0.65f, selection.GetComponent<Slider>().maxValue / 200);
                    selection.GetComponent<Slider>().value += rewiredInput.GetAxis("UIHorizontal") * (sliderStrength);
                }

                // A tab button that became selected since last frame opens its panel. Comparing
                // against selectionOld makes this fire once on arrival rather than every frame the
                // button stays selected.
                if (selection == graphicsTabButton.gameObject && selectionOld != graphicsTabButton.gameObject)
                {
                    GraphicsTabClick();
                }
                else if (selection == audioTabButton.gameObject && selectionOld != audioTabButton.gameObject)
                {
                    AudioTabClick();
                }
                else if (selection == gameTabButton.gameObject && selectionOld != gameTabButton.gameObject)
                {
                    GameTabClick();
                }
                else if (selection == controlsTabButton.gameObject && selectionOld != controlsTabButton.gameObject)
                {
                    ControlsTabClick();
                }
            }

            // Only visible scroll areas are scrolled, each with its own height limits.
            if (graphicsPanel.gameObject.activeInHierarchy == true)
            {
                ScrollContentPanel(graphicsContentPanel, graphicsPanelMinHeight, graphicsPanelMaxHeight);
            }
            if (kmContentPanel.gameObject.activeInHierarchy == true)
            {
                ScrollContentPanel(kmContentPanel, kmPanelMinHeight, kmPanelMaxHeight);
            }
            if (controllerContentPanel.gameObject.activeInHierarchy == true)
            {
                ScrollContentPanel(controllerContentPanel, controllerPanelMinHeight, controllerPanelMaxHeight);
            }

            // When the highlight is hidden it is moved back under this object; the reset panel and
            // back button methods reparent it under a button when needed.
            if (uiCursorHighlight.gameObject.activeInHierarchy == false)
            {
                uiCursorHighlight.transform.parent = transform;
            }
        }

        /// <summary>
        /// LateUpdate follows every Update of the frame, so selectionOld holds this frame's final
        /// selection when the next Update compares against it.
        /// </summary>
        void LateUpdate()
        {
            selectionOld = selection;
        }

        /// <summary>
        /// Applies all option groups again on leaving. In-game, it moves the selection and
        /// highlight to the pause menu's resume button and deactivates this object. From the main
        /// menu, it asks the menu manager to swap to the main menu page with its play button.
        /// </summary>
        void backButtonClick()
        {
            BaseButtonClick();
            WitchThiefBehaviour.optionsInterface.ApplyAudioOptions();
            WitchThiefBehaviour.optionsInterface.ApplyControlsOptions();
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
            if (inGameUI)
            {
                selection = WitchThiefBehaviour.guiManager.pauseUI.resumeButton.gameObject;
                if (selection != null)
                {
                    uiCursorHighlight.transform.parent = selection.transform;
                }
                // Deactivating means the next activation runs OnEnable, which returns the screen
                // to the graphics tab.
                gameObject.SetActive(false);
            }
            else
            {
                menuManager.GoToPage(menuManager.guiMainMenu.gameObject, transform.gameObject, menuManager.guiMainMenu.play.gameObject);
            }
        }

        /// <summary>
        /// Pulls the running resolution into res and rewrites every slider label from the slider's
        /// current value. OptionsSetup runs it after LoadPlayerPrefOptions, so the labels show the
        /// loaded values. It also sets the localisation language to English each time it runs.
        /// </summary>
        void LoadCurrentOptions()
        {
            res = OptionsInterface.applicationResolution;

            renderScaleSlider.GetComponentInChildren<Text>().text = renderScaleSlider.value.ToString() + " %";

            targetFrameSlider.GetComponentInChildren<Text>().text = targetFrameSlider.value.ToString() + " FPS";

            volMasterSlider.GetComponentInChildren<Text>().text = volMasterSlider.value.ToString() + " %";
            volAmbienceSlider.GetComponentInChildren<Text>().text = volAmbienceSlider.value.ToString() + " %";
            volMusicSlider.GetComponentInChildren<Text>().text = volMusicSlider.value.ToString() + " %";
            volSfxSlider.GetComponentInChildren<Text>().text = volSfxSlider.value.ToString() + " %";
            volUiSlider.GetComponentInChildren<Text>().text = volUiSlider.value.ToString() + " %";
            volVoicesSlider.GetComponentInChildren<Text>().text = volVoicesSlider.value.ToString() + " %";

            LocalizationManager.CurrentLanguage = "English";

            if (mouseSensitivitySlider.GetComponentInChildren<Text>() != null)
            {
                // Sensitivity is shown to two decimals: 1.237 becomes 123.7, rounds to 124, then
                // divides back to 1.24. The slider may have no Text child, hence the null check
                // before writing.
                mouseSensitivitySlider.GetComponentInChildren<Text>().text = (Mathf.Round(mouseSensitivitySlider.value * 100) / 100).ToString();
            }

            if (c_LookSensitivitySlider.GetComponentInChildren<Text>() != null)
            {
                c_LookSensitivitySlider.GetComponentInChildren<Text>().text = (Mathf.Round(c_LookSensitivitySlider.value * 100) / 100).ToString();
            }
        }

        /// <summary>
        /// Copies stored values into widgets; the second argument of each Get is the default for a
        /// key never written. Setting value or isOn fires the matching change handler when the
        /// value differs, so those handlers' writes, sounds and apply calls also run here.
        /// </summary>
        void LoadPlayerPrefOptions()
        {
            //Graphics
            AADropdown.value = PlayerPrefs.GetInt("AAQuality", 2);
            DoFDropdown.value = PlayerPrefs.GetInt("DoFMode", 3);
            texQualityDropdown.value = PlayerPrefs.GetInt("TextureQuality", 0);
            shadowQualityDropdown.value = PlayerPrefs.GetInt("ShadowQuality", 0);
            screenModeDropdown.value = PlayerPrefs.GetInt("ScreenMode", (int)OptionsInterface.ScreenModes.FullScreen);
            renderScaleSlider.value = PlayerPrefs.GetFloat("RenderScale", 100);
            targetFrameSlider.value = PlayerPrefs.GetInt("TargetFPS", 60);
            PlayerPrefs.GetInt("ResolutionX", res.width);
            PlayerPrefs.GetInt("ResolutionY", res.height);

            //Audio
            volMasterSlider.value = PlayerPrefs.GetFloat("VolumeMaster", 100);
            volAmbienceSlider.value = PlayerPrefs.GetFloat("VolumeAmbience", 100);
            volMusicSlider.value = PlayerPrefs.GetFloat("VolumeMusic", 100);
            volSfxSlider.value = PlayerPrefs.GetFloat("VolumeSFX", 100);
            volUiSlider.value = PlayerPrefs.GetFloat("VolumeUI", 100);
            volVoicesSlider.value = PlayerPrefs.GetFloat("VolumeVoices", 100);

            //Game
            bulletIndicatorDropdown.value = SaveSystem.saveFile.option_BulletDropDown;
            autoAimDropdown.value = SaveSystem.saveFile.option_AutoAim;
            // Toggles are stored as 0 or 1; Convert.ToBoolean reads any nonzero value as on.
            toggleFocus.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleFocus", 0));
            toggleShoot.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleShooting", 0));
            toggleAutobomb.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleAutobomb", 0));
            toggleCamShake.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleCamShake", 0));
            toggleDisableFlashes.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("DisableFlashes", 0));
            toggleHitbox.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("ShowHitBox", 0));
            toggleInvertH.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleInvertH", 0));
            toggleInvertY.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("ToggleInvertY", 0));

            //Controls Key & Mouse
            mouseSensitivitySlider.value = PlayerPrefs.GetFloat("SensitivityMouse", 1.1f);

            //Controls Controller
            c_LookSensitivitySlider.value = PlayerPrefs.GetFloat("SensitivityCLook", 1.1f);
        }
        
        #region Tall Buttons

        /// <summary>
        /// Recolours the four main tabs, shows only the graphics panel and reloads every widget
        /// through OptionsSetup. The other main-tab methods follow the same shape with a different
        /// panel.
        /// </summary>
        void GraphicsTabClick()
        {
            BaseButtonClick();

            graphicsTabButton.targetGraphic.color = tabDownColour;
            audioTabButton.targetGraphic.color = tabUpColour;
            gameTabButton.targetGraphic.color = tabUpColour;
            controlsTabButton.targetGraphic.color = tabUpColour;

            graphicsPanel.gameObject.SetActive(true);
            audioPanel.gameObject.SetActive(false);
            gamePanel.gameObject.SetActive(false);
            controlsPanel.gameObject.SetActive(false);

            StartCoroutine(OptionsSetup());
            Canvas.ForceUpdateCanvases();
        }

        void AudioTabClick()
        {
            BaseButtonClick();
            
            graphicsTabButton.targetGraphic.color = tabUpColour;
            audioTabButton.targetGraphic.color = tabDownColour;
            gameTabButton.targetGraphic.color = tabUpColour;
            controlsTabButton.targetGraphic.color = tabUpColour;

            graphicsPanel.gameObject.SetActive(false);
            audioPanel.gameObject.SetActive(true);
            gamePanel.gameObject.SetActive(false);
            controlsPanel.gameObject.SetActive(false);

            StartCoroutine(OptionsSetup());
            Canvas.ForceUpdateCanvases();
        }

        void GameTabClick()
        {
            BaseButtonClick();

            graphicsTabButton.targetGraphic.color = tabUpColour;
            audioTabButton.targetGraphic.color = tabUpColour;
            gameTabButton.targetGraphic.color = tabDownColour;
            controlsTabButton.targetGraphic.color = tabUpColour;

            graphicsPanel.gameObject.SetActive(false);
            audioPanel.gameObject.SetActive(false);
            gamePanel.gameObject.SetActive(true);
            controlsPanel.gameObject.SetActive(false);

            StartCoroutine(OptionsSetup());
            Canvas.ForceUpdateCanvases();
        }

        void ControlsTabClick()
        {
            BaseButtonClick();

            graphicsTabButton.targetGraphic.color = tabUpColour;
            audioTabButton.targetGraphic.color = tabUpColour;
            gameTabButton.targetGraphic.color = tabUpColour;
            controlsTabButton.targetGraphic.color = tabDownColour;

            graphicsPanel.gameObject.SetActive(false);
            audioPanel.gameObject.SetActive(false);
            gamePanel.gameObject.SetActive(false);
            controlsPanel.gameObject.SetActive(true);

            // Opening the controls tab always lands on the keyboard sub-panel. That call starts
            // its own OptionsSetup too, so two setups run for this click.
            ControlsKeyboardTabClick();
            StartCoroutine(OptionsSetup());
            Canvas.ForceUpdateCanvases();
        }

        #endregion

        #region Control Tabs

        /// <summary>
        /// Sub-tabs toggle only the two controls panels and their colours. Glyphs are redrawn on
        /// each switch, and the redraw also shows or hides the controller content depending on
        /// whether a joystick map exists.
        /// </summary>
        void ControlsKeyboardTabClick()
        {
            BaseButtonClick();

            controlsKeyboardTabButton.targetGraphic.color = tabDownColour;
            controlsControllerTabButton.targetGraphic.color = tabUpColour;

            controlsControllerPanel.gameObject.SetActive(false);
            controlsKeyboardPanel.gameObject.SetActive(true);

            RefreshButtonGlyphs();
            StartCoroutine(OptionsSetup());
            Canvas.ForceUpdateCanvases();
        }

        void ControlsControllerTabClick()
        {
            BaseButtonClick();

            controlsKeyboardTabButton.targetGraphic.color = tabUpColour;
            controlsControllerTabButton.targetGraphic.color = tabDownColour;

            controlsControllerPanel.gameObject.SetActive(true);
            controlsKeyboardPanel.gameObject.SetActive(false);

            RefreshButtonGlyphs();
            StartCoroutine(OptionsSetup());
            Canvas.ForceUpdateCanvases();
        }

        #endregion

        #region Graphics Settings
        /// <summary>
        /// Only stages the chosen size in res; nothing is saved or applied until the Apply button.
        /// The entry "1920x1080" becomes width 1920, height 1080.
        /// </summary>
        void ResolutionOptionChange()
        {
            res = DeserializeRes(resolutionDropdown.options[resolutionDropdown.value].text);
        }

        /// <summary>
        /// Windowed and borderless both clear fullScreen; here they differ only in the mode number
        /// written to PlayerPrefs before the graphics options are reapplied.
        /// </summary>
        void ScreenModeOptionChange()
        {
            if (screenModeDropdown.value == (int)OptionsInterface.ScreenModes.FullScreen)
            {
                Screen.fullScreen = true;
            }
            else if (screenModeDropdown.value == (int)OptionsInterface.ScreenModes.Windowed)
            {
                Screen.fullScreen = false;
            }
            else if (screenModeDropdown.value == (int)OptionsInterface.ScreenModes.Borderless)
            {
                Screen.fullScreen = false;
            }
            PlayerPrefs.SetInt("ScreenMode", screenModeDropdown.value);
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
        }

        void RenderScaleOptionChange()
        {
            // The label shows the raw slider value followed by a percent sign; the same raw value
            // is stored.
            renderScaleSlider.GetComponentInChildren<Text>().text = renderScaleSlider.value.ToString() + " %";
            PlayerPrefs.SetFloat("RenderScale", renderScaleSlider.value);
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
        }

        void TargetFrameOptionChange()
        {
            targetFrameSlider.GetComponentInChildren<Text>().text = targetFrameSlider.value.ToString() + " FPS";
            // The cast truncates toward zero, so a slider value of 59.7 is stored as 59 while the
            // label shows 59.7.
            PlayerPrefs.SetInt("TargetFPS", (int)targetFrameSlider.value);
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
        }

        /// <summary>
        /// Writes the staged res and asks the options interface to switch resolution. res is
        /// whatever the dropdown last staged, or the running resolution read by LoadCurrentOptions.
        /// </summary>
        void ApplyResolutionClick()
        {
            PlayerPrefs.SetInt("ResolutionX", res.width);
            PlayerPrefs.SetInt("ResolutionY", res.height);
            WitchThiefBehaviour.optionsInterface.ApplyResolution();            
        }

        void TexQualityOptionChange()
        {
            // Dropdown handlers store the entry index, not a named level, so the order of entries
            // in each dropdown decides what the stored numbers mean.
            PlayerPrefs.SetInt("TextureQuality", texQualityDropdown.value);
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
        }

        void ShadowQualityOptionChange()
        {
            PlayerPrefs.SetInt("ShadowQuality", shadowQualityDropdown.value);
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
        }

        void AAOptionChange()
        {            
            PlayerPrefs.SetInt("AAQuality", AADropdown.value);
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
        }

        void DoFOptionChange()
        {
            PlayerPrefs.SetInt("DoFMode", DoFDropdown.value);
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
        }

        void MotionBlurOptionChange()
        {
            PlayerPrefs.SetInt("MotionBlurQuality", AADropdown.value);
            WitchThiefBehaviour.optionsInterface.ApplyGraphicsOptions();
        }

        void ApplyAllGraphicsClick()
        {

        }

        #endregion

        #region Audio Settings

        /// <summary>
        /// Each volume handler plays the menu tick, updates the percent label, stores the raw
        /// slider value and reapplies all audio. Update nudges a selected slider every frame, so
        /// holding the axis plays the tick on each frame the value moves, and loading differing
        /// values in OptionsSetup plays it too.
        /// </summary>
        void VolumeChangeMaster()
        {
            WitchThiefBehaviour.audioController.uiMenuElementChange.Play();
            volMasterSlider.GetComponentInChildren<Text>().text = volMasterSlider.value.ToString() + " %";
            PlayerPrefs.SetFloat("VolumeMaster", volMasterSlider.value);
            WitchThiefBehaviour.optionsInterface.ApplyAudioOptions();
        }

        void VolumeChangeAmbience()
        {
            WitchThiefBehaviour.audioController.uiMenuElementChange.Play();
            volAmbienceSlider.GetComponentInChildren<Text>().text = volAmbienceSlider.value.ToString() + " %";
            PlayerPrefs.SetFloat("VolumeAmbience", volAmbienceSlider.value);
            WitchThiefBehaviour.optionsInterface.ApplyAudioOptions();
        }

        void VolumeChangeMusic()
        {
            WitchThiefBehaviour.audioController.uiMenuElementChange.Play();
            volMusicSlider.GetComponentInChildren<Text>().text = volMusicSlider.value.ToString() + " %";
            PlayerPrefs.SetFloat("VolumeMusic", volMusicSlider.value);
            WitchThiefBehaviour.optionsInterface.ApplyAudioOptions();
        }

        void VolumeChangeSFX()
        {
            WitchThiefBehaviour.audioController.uiMenuElementChange.Play();
            volSfxSlider.GetComponentInChildren<Text>().text = volSfxSlider.value.ToString() + " %";
            PlayerPrefs.SetFloat("VolumeSFX", volSfxSlider.value);
            WitchThiefBehaviour.optionsInterface.ApplyAudioOptions();
        }

        void VolumeChangeUI()
        {
            WitchThiefBehaviour.audioController.uiMenuElementChange.Play();
            volUiSlider.GetComponentInChildren<Text>().text = volUiSlider.value.ToString() + " %";
            PlayerPrefs.SetFloat("VolumeUI", volUiSlider.value);
            WitchThiefBehaviour.optionsInterface.ApplyAudioOptions();
        }

        void VolumeChangeVoices()
        {
            WitchThiefBehaviour.audioController.uiMenuElementChange.Play();
            volVoicesSlider.GetComponentInChildren<Text>().text = volVoicesSlider.value.ToString() + " %";
            PlayerPrefs.SetFloat("VolumeVoices", volVoicesSlider.value);
            WitchThiefBehaviour.optionsInterface.ApplyAudioOptions();
        }

        #endregion

        #region Game Settings

        /// <summary>
        /// Writes the index straight into the save file and saves it, but only once OptionsSetup
        /// has cleared settingUp, so loading the stored index back into the dropdown does not cause
        /// a save.
        /// </summary>
        void BulletIndicatorOptionChange()
        {
            if (settingUp)
            {
                return;
            }
            SaveSystem.saveFile.option_BulletDropDown = bulletIndicatorDropdown.value;
            SaveSystem.Save();
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
        }

        /// <summary>
        /// Uses the same settingUp guard as the bullet indicator: while setting up it does nothing.
        /// </summary>
        void AutoAimOptionChange()
        {
            if(settingUp)
            {

            }
            else if (!settingUp)
            {
                SaveSystem.saveFile.option_AutoAim = autoAimDropdown.value;
                SaveSystem.Save();
                WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
            }
        }

        /// <summary>
        /// Sets the dropdown to index 0 in either branch.
        /// </summary>
        void CheckLanguageState()
        {
            if (WitchThiefBehaviour.currentLangauge == WitchThiefBehaviour.AvailableLanguages.English)
            {
                setLanguageDropdown.value = 0;
            }
            else
            {
                setLanguageDropdown.value = 0;
            }
        }

        /// <summary>
        /// Both branches choose English and the last line sets the language name directly, so the
        /// current language ends as English whatever index is picked.
        /// </summary>
        void SetLanguageOptionChange()
        {
            if (setLanguageDropdown.value == 0)
            {
                WitchThiefBehaviour.currentLangauge = WitchThiefBehaviour.AvailableLanguages.English;
            }
            else
            {
                WitchThiefBehaviour.currentLangauge = WitchThiefBehaviour.AvailableLanguages.English;
            }
            LocalizationManager.CurrentLanguage = WitchThiefBehaviour.currentLangauge.ToString();
            LocalizationManager.CurrentLanguage = "English";
        }

        /// <summary>
        /// Toggle handlers store isOn as 0 or 1 under their key, then reapply game options;
        /// LoadPlayerPrefOptions reads the same keys back.
        /// </summary>
        void ToggleFocusOptionChange()
        {
            if (toggleFocus.isOn == false)
            {
                PlayerPrefs.SetInt("ToggleFocus", 0);
            }
            else
            {
                PlayerPrefs.SetInt("ToggleFocus", 1);
            }
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
        }

        void ToggleShootOptionChange()
        {
            if (toggleShoot.isOn == false)
            {
                PlayerPrefs.SetInt("ToggleShooting", 0);
            }
            else
            {
                PlayerPrefs.SetInt("ToggleShooting", 1);
            }
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
        }

        void ToggleAutoBombOptionChange()
        {
            if (toggleAutobomb.isOn == false)
            {
                PlayerPrefs.SetInt("ToggleAutobomb", 0);
            }
            else
            {
                PlayerPrefs.SetInt("ToggleAutobomb", 1);
            }
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
        }
        void ToggleDisableFlashesOptionChange()
        {
            if (toggleDisableFlashes.isOn == false)
            {
                PlayerPrefs.SetInt("DisableFlashes", 0);
            }
            else
            {
                PlayerPrefs.SetInt("DisableFlashes", 1);
            }
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
        }
        void ToggleShowHitboxOptionChange()
        {
            if (toggleHitbox.isOn == false)
            {
                PlayerPrefs.SetInt("ShowHitBox", 0);
            }
            else
            {
                PlayerPrefs.SetInt("ShowHitBox", 1);
            }
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
        }

        /// <summary>
        /// Moves the selection to the panel's back button and parents the cursor highlight under
        /// it.
        /// </summary>
        void OpenResetDataPanel()
        {
            resetSavePanel.gameObject.SetActive(true);
            selection = buttonResetSaveBack.gameObject;
            if (selection != null)
            {
                uiCursorHighlight.transform.parent = selection.transform;
            }
        }

        /// <summary>
        /// Returns the selection to the game tab button. When the previous selection was a
        /// different object, the next Update sees a newly selected game tab and runs GameTabClick,
        /// which reloads the game panel.
        /// </summary>
        void CloseResetDataPanel()
        {
            resetSavePanel.gameObject.SetActive(false);
            selection = gameTabButton.gameObject;
            if (selection != null)
            {
                uiCursorHighlight.transform.parent = selection.transform;
            }
        }

        /// <summary>
        /// Wipes the save through SaveSystem, then loads the scene at build index 0.
        /// </summary>
        void ResetSaveData()
        {
            SaveSystem.ResetSave();
            SceneManager.LoadScene(0);
        }
        #endregion

        #region Controls Settings
        /// <summary>
        /// The invert toggles reapply control options, where the other toggles reapply game
        /// options.
        /// </summary>
        void ToggleInvertHOptionChange()
        {
            if (toggleInvertH.isOn == false)
            {
                PlayerPrefs.SetInt("ToggleInvertH", 0);
            }
            else
            {
                PlayerPrefs.SetInt("ToggleInvertH", 1);
            }
            WitchThiefBehaviour.optionsInterface.ApplyControlsOptions();
        }

        void ToggleInvertYOptionChange()
        {
            if (toggleInvertY.isOn == false)
            {
                PlayerPrefs.SetInt("ToggleInvertY", 0);
            }
            else
            {
                PlayerPrefs.SetInt("ToggleInvertY", 1);
            }
            WitchThiefBehaviour.optionsInterface.ApplyControlsOptions();
        }

        /// <summary>
        /// Camera shake sits in this region but reapplies game options. The two log lines show the
        /// toggle state and the stored value read back from PlayerPrefs.
        /// </summary>
        void ToggleCamShakeOptionChange()
        {
            Debug.Log("Toggle Cam Shake changed to " + toggleCamShake.isOn);
            if (toggleCamShake.isOn == false)
            {
                PlayerPrefs.SetInt("ToggleCamShake", 0);
            }
            else
            {
                PlayerPrefs.SetInt("ToggleCamShake", 1);
            }
            Debug.Log("Cam Shake Pref changed to " + PlayerPrefs.GetInt("ToggleCamShake"));
            WitchThiefBehaviour.optionsInterface.ApplyGameOptions();
        }

        /// <summary>
        /// Uses the same two-decimal label rounding as LoadCurrentOptions, while the unrounded
        /// slider value is what gets stored.
        /// </summary>
        void SensitivityMouseChange()
        {
            WitchThiefBehaviour.audioController.uiMenuElementChange.Play();
            if (mouseSensitivitySlider.GetComponentInChildren<Text>() != null)
            {
                mouseSensitivitySlider.GetComponentInChildren<Text>().text = (Mathf.Round(mouseSensitivitySlider.value * 100) / 100).ToString();
            }
            PlayerPrefs.SetFloat("SensitivityMouse", mouseSensitivitySlider.value);
            WitchThiefBehaviour.optionsInterface.ApplyControlsOptions();
        }

        void SensitivityCLookChange()
        {
            WitchThiefBehaviour.audioController.uiMenuElementChange.Play();
            if (c_LookSensitivitySlider.GetComponentInChildren<Text>() != null)
            {
                c_LookSensitivitySlider.GetComponentInChildren<Text>().text = (Mathf.Round(c_LookSensitivitySlider.value * 100) / 100).ToString();
            }
            PlayerPrefs.SetFloat("SensitivityCLook", c_LookSensitivitySlider.value);
            WitchThiefBehaviour.optionsInterface.ApplyControlsOptions();
        }

        /// <summary>
        /// Reads the current keyboard and first-joystick maps and writes each bound element's name
        /// onto its button. For axis actions the pole picks the button: a positive contribution
        /// labels forward, right or look right, and a negative one backward, left or look left.
        /// Single actions use the first element map only, and a button keeps its old text when its
        /// action has no binding.
        /// </summary>
        void RefreshButtonGlyphs()
        {

            //Keyboard

            //Movement
            foreach (ActionElementMap k_MoveAEM in controllerMapKeyboard.GetElementMapsWithAction("MoveVertical"))
            {
                // action is overwritten here as well, so after a redraw it holds the last action
                // visited, not the one being rebound.
                action = ReInput.mapping.GetAction(k_MoveAEM.actionId);
                if (k_MoveAEM.axisContribution == Pole.Positive)
                {
                    k_MoveForwardsButton.GetComponentInChildren<Text>().text = k_MoveAEM.keyCode.ToString();
                }
                else if (k_MoveAEM.axisContribution == Pole.Negative)
                {
                    k_MoveBackwardsButton.GetComponentInChildren<Text>().text = k_MoveAEM.keyCode.ToString();
                }
            }

            foreach (ActionElementMap k_MoveAEM in controllerMapKeyboard.GetElementMapsWithAction("MoveHorizontal"))
            {
                action = ReInput.mapping.GetAction(k_MoveAEM.actionId);
                if (k_MoveAEM.axisContribution == Pole.Positive)
                {
                    k_MoveRightButton.GetComponentInChildren<Text>().text = k_MoveAEM.keyCode.ToString();
                }
                else if (k_MoveAEM.axisContribution == Pole.Negative)
                {
                    k_MoveLeftButton.GetComponentInChildren<Text>().text = k_MoveAEM.keyCode.ToString();
                }
            }

            // aem is reused for each lookup; only the null check decides whether a label changes.
            aem = controllerMapKeyboard.GetFirstElementMapWithAction("Shoot");
            if (aem != null)
            {
                k_ShootButton.GetComponentInChildren<Text>().text = aem.keyCode.ToString();
            }

            aem = controllerMapKeyboard.GetFirstElementMapWithAction("Focus");
            if (aem != null)
            {
                k_FocusButton.GetComponentInChildren<Text>().text = aem.keyCode.ToString();
            }

            aem = controllerMapKeyboard.GetFirstElementMapWithAction("Dodge");
            if (aem != null)
            {
                k_DodgeButton.GetComponentInChildren<Text>().text = aem.keyCode.ToString();
            }


            aem = controllerMapKeyboard.GetFirstElementMapWithAction("Tutorial");
            if (aem != null)
            {
                k_TutorialButton.GetComponentInChildren<Text>().text = aem.keyCode.ToString();
            }

            //Mouse

            foreach (ActionElementMap k_LookAEM in controllerMapKeyboard.GetElementMapsWithAction("LookHorizontal"))
            {
                action = ReInput.mapping.GetAction(k_LookAEM.actionId);

                if (k_LookAEM.axisContribution == Pole.Positive)
                {
                    k_LookRight.GetComponentInChildren<Text>().text = k_LookAEM.keyCode.ToString();
                }
                else if (k_LookAEM.axisContribution == Pole.Negative)
                {
                    k_LookLeft.GetComponentInChildren<Text>().text = k_LookAEM.keyCode.ToString();
                }
            }



            //X360

            if (controllerMapX360 == null)
            {
                //hide this thing
                controllerContentPanel.gameObject.SetActive(false);
                return;
            }
            else
            {
                controllerContentPanel.gameObject.SetActive(true);
            }

            // Controller labels use elementIdentifierName, the element's name, where keyboard
            // labels use keyCode.
            aem = controllerMapX360.GetFirstElementMapWithAction("Shoot");
            if (aem != null)
            {
                elementIDName = aem.elementIdentifierName;
                Debug.Log("Element name: " + elementIDName);
                c_ShootButton.GetComponentInChildren<Text>().text = elementIDName;
            }

            aem = controllerMapX360.GetFirstElementMapWithAction("Focus");
            if (aem != null)
            {
                c_FocusButton.GetComponentInChildren<Text>().text = aem.elementIdentifierName;
            }

            aem = controllerMapX360.GetFirstElementMapWithAction("Bomb");
            if (aem != null)
            {
                c_BombButton.GetComponentInChildren<Text>().text = aem.elementIdentifierName;
            }

            aem = controllerMapX360.GetFirstElementMapWithAction("Dodge");
            if (aem != null)
            {
                c_DodgeButton.GetComponentInChildren<Text>().text = aem.elementIdentifierName;
            }

            aem = controllerMapX360.GetFirstElementMapWithAction("Tutorial");
            if (aem != null)
            {
                c_TutorialButton.GetComponentInChildren<Text>().text = aem.elementIdentifierName;
            }
        }

        /// <summary>
        /// Starts a rebind for a single, non-axis action. Clicks are ignored while the mapper is
        /// already listening. The current first binding, if any, is passed as the map to replace so
        /// the new key takes its place; with none, the new key is added as a fresh binding. aem and
        /// action are kept in fields because the completion and cancel callbacks log from them.
        /// </summary>
        void OnKeyboardInputMapClick(string actionName, AxisRange axisRange)
        {
            if (inputMapper.status == InputMapper.Status.Listening)
            {
                return;
            }

            Debug.Log("Mapper Status " + inputMapper.status.ToString());

            // Not listening yet. Start listening now
            if (controllerMapKeyboard == null)
            {
                Debug.Log("No controller map for keyboard!");
                return;
            }

            aem = controllerMapKeyboard.GetFirstElementMapWithAction(actionName);
            action = ReInput.mapping.GetAction(actionName);
            
            // The overlay timer matches the mapper's five-second timeout set in Start.
            inputTimeoutTimer = 5;

            //Start listening for input
            newInputPanel.gameObject.SetActive(true);
            // Shows the action's name on the overlay so the player can see which action is being
            // bound.
            newInputPanelAction.text = action.name;

            Debug.Log("<b><color=orange>Clicked " + action.name + ", rebinding it now from:</color></b> " + (aem != null ? aem.keyCode.ToString() : "nothing"));

            inputMapper.Start(new InputMapper.Context
            {
                actionId = action.id,
                controllerMap = controllerMapKeyboard,
                actionRange = axisRange,
                actionElementMapToReplace = aem != null ? controllerMapKeyboard.GetElementMap(aem.id) : null
            });

            Debug.Log("Mapper Status " + inputMapper.status.ToString());
        }

        /// <summary>
        /// Rebinds one pole of an axis. Element maps with the opposite pole are skipped; for
        /// MoveVertical Positive only the forward key's map reaches Start, and its positive
        /// descriptive name is shown. If none match, the overlay opens without the mapper
        /// listening, and Update closes it when the timer runs out.
        /// </summary>
        void OnKeyboardInputMapAxisClick(string actionName, AxisRange axisRange)
        {
            if (inputMapper.status == InputMapper.Status.Listening)
            {
                return;
            }

            Debug.Log("Mapper Status " + inputMapper.status.ToString());

            // Not listening yet. Start listening now
            if (controllerMapKeyboard == null)
            {
                Debug.Log("No controller map for keyboard!");
                return;
            }

            //Start listening for input
            newInputPanel.gameObject.SetActive(true);
            inputTimeoutTimer = 5;

            foreach (ActionElementMap controllerMapMove in controllerMapKeyboard.GetElementMapsWithAction(actionName))
            {
                // aem is assigned before the pole check, so after the loop it holds the last map
                // visited, whether it matched or not.
                aem = controllerMapMove;

                if (axisRange == AxisRange.Positive && controllerMapMove.axisContribution == Pole.Negative)
                {
                    continue;
                }
                else if (axisRange == AxisRange.Negative && controllerMapMove.axisContribution == Pole.Positive)
                {
                    continue;
                }

                action = ReInput.mapping.GetAction(controllerMapMove.actionId);

                if (controllerMapMove.axisContribution == Pole.Positive)
                {
                    newInputPanelAction.text = action.positiveDescriptiveName;

                    Debug.Log("<b><color=orange>Clicked " + action.positiveDescriptiveName + ", rebinding it now from:</color></b> " + controllerMapMove.keyCode.ToString());

                    // The map being replaced is fetched by id from the live keyboard map, so the
                    // new key overwrites that binding rather than adding a second one.
                    inputMapper.Start(new InputMapper.Context
                    {
                        actionId = action.id,
                        controllerMap = controllerMapKeyboard,
                        actionRange = axisRange,
                        actionElementMapToReplace = controllerMapKeyboard.GetElementMap(controllerMapMove.id)
                    });
                }
                else if (controllerMapMove.axisContribution == Pole.Negative)
                {
                    newInputPanelAction.text = action.negativeDescriptiveName;

                    Debug.Log("<b><color=orange>Clicked " + action.negativeDescriptiveName + ", rebinding it now from:</color></b> " + controllerMapMove.keyCode.ToString());

                    inputMapper.Start(new InputMapper.Context
                    {
                        actionId = action.id,
                        controllerMap = controllerMapKeyboard,
                        actionRange = axisRange,
                        actionElementMapToReplace = controllerMapKeyboard.GetElementMap(controllerMapMove.id)
                    });
                }
            }

            Debug.Log("Mapper Status " + inputMapper.status.ToString());
        }

        /// <summary>
        /// Runs once the mapper has written the new element. It stops the mapper, logs in the style
        /// of whichever controls panel is visible, hides the overlay, saves all bindings and
        /// redraws the labels. Start loads bindings from the same user data store, which is how a
        /// rebind is restored on the next run.
        /// </summary>
        private void OnInputMapped(InputMapper.InputMappedEventData data)
        {
            inputMapper.Stop();

            if (controllerContentPanel.gameObject.activeInHierarchy)
            {
                Debug.Log("<b><color=green> " + action.name + " has been remapped too:</color></b> " + data.actionElementMap.elementIdentifierName);
            }
            else if (kmContentPanel.gameObject.activeInHierarchy)
            {
                Debug.Log("<b><color=green> " + action.name + " has been remapped too:</color></b> " + data.actionElementMap.keyCode.ToString());
            }
            newInputPanel.gameObject.SetActive(false);
            Debug.Log("Disable Input Panel");

            Rewired.ReInput.userDataStore.Save();
            Debug.Log("Saved Data");

            Debug.Log("Mapper Status " + inputMapper.status.ToString());

            RefreshButtonGlyphs();
            Debug.Log("Glyphs Refreshed");
        }

        /// <summary>
        /// Stops the mapper and hides the overlay without saving; labels are redrawn from the
        /// unchanged maps. Update calls this on a cancel press or when the overlay timer expires.
        /// </summary>
        void OnInputCanceled()
        {
            inputMapper.Stop();
            Debug.Log("<b><color=red> " + action.name + " has been CANCELED too:</color></b> ");

            RefreshButtonGlyphs();
            newInputPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each keyboard button handler logs and forwards a fixed action name and range. Move and
        /// look use the axis path with a pole, and the others use the single-action path with the
        /// full range.
        /// </summary>
        void K_MoveForwardsClick()
        {
            Debug.Log("Pressed Move Forwards button");
            OnKeyboardInputMapAxisClick("MoveVertical", AxisRange.Positive);
        }

        void K_MoveBackwardsClick()
        {
            Debug.Log("Pressed Move Backwards button");
            OnKeyboardInputMapAxisClick("MoveVertical", AxisRange.Negative);
        }

        void K_MoveLeftClick()
        {
            Debug.Log("Pressed Move Left button");
            OnKeyboardInputMapAxisClick("MoveHorizontal", AxisRange.Negative);
        }

        void K_MoveRightClick()
        {
            Debug.Log("Pressed Move Right button");
            OnKeyboardInputMapAxisClick("MoveHorizontal", AxisRange.Positive);
        }

        void K_ShootClick()
        {
            Debug.Log("Pressed Shoot button");
            OnKeyboardInputMapClick("Shoot", AxisRange.Full);
        }

        void K_FocusClick()
        {
            Debug.Log("Pressed Focus button");
            OnKeyboardInputMapClick("Focus", AxisRange.Full);
        }

        void K_DodgeClick()
        {
            Debug.Log("Pressed Dodge button");
            OnKeyboardInputMapClick("Dodge", AxisRange.Full);
        }

        void K_MenuClick()
        {
            Debug.Log("Pressed Menu button");
            OnKeyboardInputMapClick("Menu", AxisRange.Full);
        }

        void K_TutorialClick()
        {
            Debug.Log("Pressed Tutorial button");
            OnKeyboardInputMapClick("Tutorial", AxisRange.Full);
        }

        void K_LookLeftClick()
        {
            Debug.Log("Pressed Look Left button");
            OnKeyboardInputMapAxisClick("LookHorizontal", AxisRange.Negative);
        }

        void K_LookRightClick()
        {
            Debug.Log("Pressed Look Right button");
            OnKeyboardInputMapAxisClick("LookHorizontal", AxisRange.Positive);
        }

        /// <summary>
        /// The reset button reloads the defaults for both keyboard and joystick, not only the
        /// keyboard panel's bindings.
        /// </summary>
        void K_ResetDefaultsClick()
        {
            Debug.Log("Restting Default Keys");
            ResetControlsToDefault();
        }

        #endregion
        #region Controller Mapping

        /// <summary>
        /// Controller counterpart of OnKeyboardInputMapClick, working on the first joystick's map.
        /// It does nothing when no joystick map exists, and otherwise replaces the first existing
        /// binding or adds a new one.
        /// </summary>
        void OnControllerInputMapClick(string actionName, AxisRange axisRange)
        {
            if (inputMapper.status == InputMapper.Status.Listening)
            {
                return;
            }

            Debug.Log("Mapper Status " + inputMapper.status.ToString());

            // Not listening yet. Start listening now
            if (controllerMapX360 == null)
            {
                Debug.Log("No controller map for XBOX!");
                return;
            }

            aem = controllerMapX360.GetFirstElementMapWithAction(actionName);

            action = ReInput.mapping.GetAction(actionName);

            //Start listening for input
            newInputPanel.gameObject.SetActive(true);
            newInputPanelAction.text = action.name;

            inputTimeoutTimer = 5;

            // The log shows the element currently bound, or "nothing" when the action has no
            // binding yet.
            Debug.Log("<b><color=orange>Clicked " + action.name + ", rebinding it now from:</color></b> " + (aem != null ? aem.elementIdentifierName : "nothing"));

            inputMapper.Start(new InputMapper.Context
            {
                actionId = action.id,
                controllerMap = controllerMapX360,
                actionRange = axisRange,
                actionElementMapToReplace = aem != null ? controllerMapX360.GetElementMap(aem.id) : null
            });

            Debug.Log("Mapper Status " + inputMapper.status.ToString());
        }

        /// <summary>
        /// Controller button handlers pass fixed action names with the full range; the bomb button
        /// rebinds the action named "Bomb".
        /// </summary>
        void C_ShootClick()
        {
            Debug.Log("Pressed Shoot button");
            OnControllerInputMapClick("Shoot", AxisRange.Full);
        }

        void C_FocusClick()
        {
            Debug.Log("Pressed Focus button");
            OnControllerInputMapClick("Focus", AxisRange.Full);
        }

        void C_BombClick()
        {
            Debug.Log("Pressed Spell button");
            OnControllerInputMapClick("Bomb", AxisRange.Full);
        }

        void C_DodgeClick()
        {
            Debug.Log("Pressed Dodge button");
            OnControllerInputMapClick("Dodge", AxisRange.Full);
        }

        void C_MenuClick()
        {
            Debug.Log("Pressed Menu button");
            OnControllerInputMapClick("Menu", AxisRange.Full);
        }

        void C_TutorialClick()
        {
            Debug.Log("Pressed Tutorial button");
            OnControllerInputMapClick("Tutorial", AxisRange.Full);
        }
        #endregion

        #region Global Input Settings

        /// <summary>
        /// Reloads default keyboard and joystick maps for this player and redraws the labels so the
        /// buttons match.
        /// </summary>
        void ResetControlsToDefault()
        {
            rewiredInput.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
            rewiredInput.controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
            RefreshButtonGlyphs();
        }

        /// <summary>
        /// Reloads only the joystick defaults and does not redraw labels, so a caller needs
        /// RefreshButtonGlyphs afterwards for the buttons to match.
        /// </summary>
        void ResetControllerDefaults()
        {
            rewiredInput.controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
        }

        void ResetKeyboardDefaults()
        {
            rewiredInput.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
        }
        #endregion
        #region Other Methods

        /// <summary>
        /// Parses the "WIDTHxHEIGHT" text built in Start: "2560x1440" splits into "2560" and
        /// "1440". int.Parse throws when either part is not a number, and text with no x leaves
        /// only one part. The refresh rate keeps its default value.
        /// </summary>
        Resolution DeserializeRes(string res)
        {
            string[] xy = res.Split('x');
            Resolution myRes = new Resolution();
            myRes.width = int.Parse(xy[0]);
            myRes.height = int.Parse(xy[1]);
            return myRes;

        }
        #endregion
    }
}
