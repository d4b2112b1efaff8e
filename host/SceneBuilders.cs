// The scenes of the build, made of plain objects carrying the game's real components (placeholder content, no art).
using System.Linq;
using InputManager = Rewired.InputManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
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
            UnityEngine.Host.AddScene("StoryIntroSequence", 2, () => Story("Stage01-Forest"));
            UnityEngine.Host.AddScene("Stage01-Forest", 3, () => BossFights(Stage(EndStageTrap.UnlockableLevel.Castle, "Stage02-CastleGrounds"),
                                                                          "Boss_Stage1MidBoss", "Boss_Stage1EndBoss").lastDemoLevel = true);
            UnityEngine.Host.AddScene("Stage02-CastleGrounds", 4, () => BossFights(Stage(EndStageTrap.UnlockableLevel.Cathedral, "Stage03-Cathedral",
                                                                                Unlock(SetSaveLockTrap.SaveLock.charSM)), "Boss_Stage2MidBoss", "Boss_Stage2EndBoss", "Witch"));
            UnityEngine.Host.AddScene("Stage03-Cathedral", 5, () => BossFights(Stage(EndStageTrap.UnlockableLevel.Library, "Stage04-Library"),
                                                                            "Boss_Stage3MidBoss", "Boss_Stage3EndBoss"));
            UnityEngine.Host.AddScene("Stage04-Library", 6, () => BossFights(Stage(EndStageTrap.UnlockableLevel.Throne, "Stage05-ThroneRoom",
                                                                         Unlock(SetSaveLockTrap.SaveLock.charDM)), "Boss_Stage4MidBoss", "Boss_Stage4EndBoss", "Wizard"));
            UnityEngine.Host.AddScene("Stage05-ThroneRoom", 7, () => BossFights(Stage(EndStageTrap.UnlockableLevel.None, "StoryOutroSequence"),
                                                                            "Boss_Stage5MidBoss", "Boss_Stage5EndBoss"));
            UnityEngine.Host.AddScene("StoryOutroSequence", 8, () => Story("ThanksForPlaying"));
            UnityEngine.Host.AddScene("ThanksForPlaying", 9, () => Story("MainMenu"));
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
            InputManager input = new GameObject("Rewired Input Manager").AddComponent<InputManager>();
            input.defaultKeyboardMaps.Add(Prefabs.DefaultKeyboardMap());
            input.defaultJoystickMaps.Add(Prefabs.DefaultJoystickMap());
            new GameObject("SteamManager").AddComponent<SteamManager>();
            new GameObject("EventSystem").AddComponent<EventSystem>();

            GameObject ui = Placeholders.Ui("GameUI", null);
            ui.AddComponent<Canvas>();
            GUI_GUIManager gui = ui.AddComponent<GUI_GUIManager>();
            Placeholders.Fill(gui);
            gui.gameUI.gameObject.AddComponent<Canvas>();
            GameUiPanels(gui);
            gui.pauseUI.optionsUI.inGameUI = true;
            OptionsPage(gui.pauseUI.optionsUI);
            foreach (Component page in new Component[] { gui.pauseUI, gui.screenshotUI, gui.tutorialUI, gui.pauseUI.optionsUI })
                page.gameObject.SetActive(false);
            return gui;
        }

        // The game UI's panels hold their own pieces, so that what a panel hides or fades goes with it; the bomb pips show
        // while a bomb is left.
        static void GameUiPanels(GUI_GUIManager gui)
        {
            GUI_GameUI hud = gui.gameUI;
            Under(hud.livesPanelSymbols.transform, hud.lifeSym01.transform, hud.lifeSym02.transform, hud.lifeSym03.transform,
                  hud.lifeSym04.transform, hud.lifeSym05.transform, hud.lifeSym06.transform);
            Under(hud.livesPanelNumbered.transform, hud.lifeCount);
            Under(hud.TopCenterPanel.transform, hud.bossHPSlider, hud.bossNameText, hud.bossStagePip01, hud.bossStagePip02, hud.bossStagePip03,
                  hud.bossStagePip04, hud.bossStagePip05);
            Under(hud.dialoguePanel, hud.dialogueText, hud.leftTitle, hud.rightTitle, hud.leftCharacter, hud.rightCharacter, hud.rightTitleBG);
            Under(hud.titleTitlePanel, hud.titleMain);
            Under(hud.titleSubPanel, hud.titleSub);
            Under(hud.titleOverPanel, hud.titleOver);
            Under(hud.titlePanel, hud.titleTitlePanel, hud.titleSubPanel, hud.titleOverPanel);
            Under(hud.announcementPanel, hud.announcementMain, hud.announcementUnder);
            Under(hud.InfoPanel, hud.infoPrimary, hud.infoSecondary);
            Under(hud.tutPanel, hud.tutImage, hud.tutText);
            Under(hud.CenterPanel, hud.hitMarker);
            Placeholders.Add<Text>("spellOutcomeText", hud.spellOutcomePanel.transform); // the spell card outcome's words
            hud.bossHPSliderCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)); // the bar follows the HP left
            hud.bossHPSliderFlashCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f)); // a hit's flash fades back
            foreach (GameObject life in new[] { hud.lifeSym01, hud.lifeSym02, hud.lifeSym03, hud.lifeSym04, hud.lifeSym05, hud.lifeSym06 })
                life.AddComponent<Image>().sprite = new Sprite { name = life.name }; // a life symbol is a picture
            hud.colAPlus = hud.colA = hud.colB = hud.colC = hud.colD = hud.colE = hud.colF = hud.colP = Color.white; // the ranks' tints
            hud.bombActiveCol = Color.white;
            hud.bombDeactiveCol = Color.clear;
            GUI_DiedUI died = gui.diedUI;
            Under(died.instructionsPanel, died.continueText, died.returnMenuText, died.continueButton, died.menuButton);
            GUI_GameOverUI over = gui.gameOverUI;
            Under(over.gameOverPanel, over.gameOverText, over.toolTipText, over.retryText, over.returnMenuText, over.retryButton, over.menuButton);
            GUI_StageCompleteV2 complete = gui.stageCompleteUI;
            Under(complete.stageNameCanvas, complete.stageNameText);
            Under(complete.stageCompleteCanvas, complete.stageCompletedText);
            complete.colAPlus = complete.colA = complete.colB = complete.colC = complete.colD = complete.colE = complete.colF = complete.colP
                = Color.white;
        }

        // What the options page was given in the editor: the sliders' ranges and the dropdowns' choices, one for each value the
        // code reads (the resolutions it lists itself).
        static void OptionsPage(GUI_Options o)
        {
            foreach (Slider s in new[] { o.renderScaleSlider, o.volMasterSlider, o.volAmbienceSlider, o.volMusicSlider, o.volSfxSlider, o.volUiSlider,
                                         o.volVoicesSlider })
                s.maxValue = 100f;
            o.targetFrameSlider.maxValue = 144f;
            o.mouseSensitivitySlider.maxValue = 10f;
            o.c_LookSensitivitySlider.maxValue = 10f;
            Choices(o.screenModeDropdown, System.Enum.GetNames(typeof(OptionsInterface.ScreenModes)));
            Choices(o.texQualityDropdown, "Full", "Half", "Quarter", "Eighth");
            Choices(o.shadowQualityDropdown, "All", "Hard only", "Off");
            Choices(o.AADropdown, "Off", "FXAA", "TAA");
            Choices(o.DoFDropdown, "Off", "Low", "Medium", "High");
            Choices(o.bulletIndicatorDropdown, "Off", "Low", "Medium", "High");
            Choices(o.autoAimDropdown, System.Enum.GetNames(typeof(OptionsInterface.AutoAimMode)));
            Choices(o.setLanguageDropdown, System.Enum.GetNames(typeof(LangaugeSetter.AvailableLanguages)));

            // The reset panel, closed until its button opens it, holds its two buttons. (The tabs' widgets stay on the page: the
            // code reads the sliders' texts while their tabs are hidden.)
            Under(o.resetSavePanel, o.buttonResetSaveConfirm, o.buttonResetSaveBack);
            o.resetSavePanel.gameObject.SetActive(false);
        }

        static void Choices(Dropdown d, params string[] names)
        {
            foreach (string n in names) d.options.Add(new Dropdown.OptionData(n));
        }

        static void Under(Component panel, params Component[] items)
        {
            foreach (Component c in items) c.transform.SetParent(panel.transform, false);
        }

        // What every played scene holds: the managers with the HUD on, a main spawn point on a floor, the camera rig and
        // the screenshot camera, and the stage's music.
        static void PlayedScene()
        {
            Managers().gameUI.pickupPip = Prefabs.PickupPip;
            GameObject spawn = new GameObject("PlayerSpawnpoint");
            spawn.transform.position = new Vector3(0f, 1f, 0f);
            spawn.AddComponent<PlayerSpawnpoint>().mainSpawnpoint = true;
            Box("Floor", new Vector3(0f, -0.5f, 50f), new Vector3(200f, 1f, 200f), false);

            CameraControl rig = new GameObject("CameraRig").AddComponent<CameraControl>();
            rig.cameraPivot = new GameObject("CameraPivot");
            rig.cameraPivot.transform.SetParent(rig.transform, false);
            rig.cameraPivot.transform.localPosition = new Vector3(0f, rig.groundOffset, -rig.distance);
            rig.theCamera = Camera("PlayerCamera", rig.cameraPivot.transform).gameObject;
            rig.theCamera.tag = "MainCamera";
            rig.shakeStrBig = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f)); // no curve in the code: a shake dies away
            rig.validAimTargets = 1 << Prefabs.EnemyLayer; // aim assist turns towards enemies and targetable objects
            rig.ssCam = Camera("ScreenshotCamera", null).gameObject.AddComponent<ScreenShotCameraControl>();
            rig.ssCam.fxAdjustmentSpeed = 1f; // no default: as its other sensitivities
            rig.ssCam.gameObject.SetActive(false);
            new GameObject("StageAudio").AddComponent<StageAudioController>();
        }

        static Camera Camera(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(PostProcessingBehaviour), typeof(GlobalFog));
            go.transform.SetParent(parent, false);
            go.GetComponent<PostProcessingBehaviour>().profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
            return go.AddComponent<Camera>();
        }

        public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger)
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }

        // A stage: the played scene, the way ahead (the boss fights stand between z 20 and 50) and its end at z 60 across the
        // floor, a zone that fires the stage's own traps there (a character it unlocks) and then the EndStageTrap with the
        // stage's unlock and the next stage; an EndStageZone off to the side.
        static EndStageTrap Stage(EndStageTrap.UnlockableLevel unlock, string nextStageName, params Trap[] atTheEnd)
        {
            PlayedScene();
            EndStageTrap end = new GameObject("EndStageTrap").AddComponent<EndStageTrap>();
            end.unlock = unlock;
            end.nextStageName = nextStageName;
            TriggerZone zone = Box("EndStageTrigger", new Vector3(0f, 1f, 60f), new Vector3(200f, 4f, 2f), true).AddComponent<TriggerZone>();
            zone.traps = atTheEnd.Concat(new Trap[] { end }).ToArray();
            Box("EndStageZone", new Vector3(60f, 1f, 0f), new Vector3(2f, 4f, 20f), true).AddComponent<EndStageZone>();
            return end;
        }

        // A trap that unlocks a character for good.
        static SetSaveLockTrap Unlock(SetSaveLockTrap.SaveLock character)
        {
            SetSaveLockTrap trap = new GameObject("SetSaveLockTrap").AddComponent<SetSaveLockTrap>();
            trap.targetLock = character;
            trap.lockState = true;
            return trap;
        }

        // A stage's two boss fights on the way to its end (Prefabs.Bosses): the mid boss's arena centred at z 28, the end boss's
        // at z 44, each begun by its trigger zone 8 before; the end boss's death fires what the stage's end zone fires. Where
        // one character has its own pair (Boss_…_Witch, Boss_…_Wizard), both pairs wait hidden and a CharacterSwitch, fired
        // as the stage starts, shows that pair to that character and the other pair to the rest.
        static EndStageTrap BossFights(EndStageTrap end, string mid, string last, string variantFor = null)
        {
            TrapSplitter toTheEnd = new GameObject("ToTheStageEnd").AddComponent<TrapSplitter>();
            toTheEnd.traps = GameObject.Find("EndStageTrigger").GetComponent<TriggerZone>().traps.ToList();
            GameObject[] fights = { Fight(mid, 28f, null), Fight(last, 44f, toTheEnd) };
            if (variantFor == null) return end;
            GameObject[] own = { Fight(mid + "_" + variantFor, 28f, null), Fight(last + "_" + variantFor, 44f, toTheEnd) };
            Trap showOwn = Shows(own), showOthers = Shows(fights);
            CharacterSwitch pick = new GameObject("CharacterSwitch").AddComponent<CharacterSwitch>();
            pick.playigWitchTraps = new[] { variantFor == "Witch" ? showOwn : showOthers };
            pick.playingWizardTraps = new[] { variantFor == "Wizard" ? showOwn : showOthers };
            pick.playingSMTraps = pick.playingDMTraps = new[] { showOthers };
            new GameObject("AutoTrigger").AddComponent<AutoTrigger>().traps = new Trap[] { pick };
            return end;
        }

        static GameObject Fight(string boss, float z, Trap onDeath)
        {
            GameObject fight = Object.Instantiate(Prefabs.Bosses[boss], new Vector3(0f, 0f, z), Quaternion.identity);
            fight.name = boss;
            if (onDeath != null) fight.GetComponentInChildren<Boss>().onDeathTrap = onDeath;
            return fight;
        }

        static Trap Shows(GameObject[] fights)
        {
            foreach (GameObject fight in fights) fight.SetActive(false);
            SetObjectsActiveTrap show = new GameObject("Show " + fights[0].name).AddComponent<SetObjectsActiveTrap>();
            show.objectsOn = fights;
            return show;
        }

        // The story scenes: a cutscene of a few lines, started as the scene loads, that leads on to the next scene.
        static void Story(string nextStageName)
        {
            PlayedScene();
            Cutscene cutscene = new GameObject("Cutscene").AddComponent<Cutscene>();
            cutscene.firstLine = Line("Witch", "The night is quiet. Too quiet.", true,
                Line("Wizard", "Then let us be the ones to break it.", false, null));
            EndStageTrap end = new GameObject("EndStageTrap").AddComponent<EndStageTrap>();
            end.nextStageName = nextStageName;
            cutscene.completedCutsceneTrap = end;
            StartCutsceneTrap start = new GameObject("StartCutsceneTrap").AddComponent<StartCutsceneTrap>();
            start.witchCutscene = cutscene;
            // A second's delay (the delayer's own) lets the loading screen hand the scene over before the cutscene takes it.
            TrapDelayer delayer = new GameObject("TrapDelayer").AddComponent<TrapDelayer>();
            delayer.traps = new System.Collections.Generic.List<Trap> { start };
            new GameObject("AutoTrigger").AddComponent<AutoTrigger>().traps = new Trap[] { delayer };
        }

        static Dialogue Line(string speaker, string text, bool left, Dialogue next)
        {
            Dialogue line = new GameObject("Dialogue").AddComponent<Dialogue>();
            line.speakerTitle = speaker;
            line.dialogueLine = text;
            line.speakingCharacterOnLeft = left;
            line.nextLine = next;
            return line;
        }

        static void MainMenu()
        {
            Managers().gameUI.gameObject.SetActive(false); // the menu shows no HUD
            GameObject canvas = Placeholders.Ui("MainMenu", null);
            canvas.AddComponent<Canvas>();
            GUI_MainMenuManager menu = canvas.AddComponent<GUI_MainMenuManager>();
            Placeholders.Fill(menu);
            OptionsPage(menu.guiOptions);
            GUI_Announcement announce = menu.guiAnnounce;
            Under(announce.announcementPanel, announce.displayPanel, announce.textTitle, announce.textBody, announce.textEvent, announce.artImage);
            foreach (Component page in new Component[] { menu.guiOptions, menu.guiCharacterSelect, menu.guiStats, menu.guiCredits })
                page.gameObject.SetActive(false);
            menu.curtain.gameObject.SetActive(false);
            new GameObject("LangaugeSetter").AddComponent<LangaugeSetter>();
        }
    }
}
