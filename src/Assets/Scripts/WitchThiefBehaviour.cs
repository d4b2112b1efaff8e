/*
 * Holds session-wide state in static fields that every derived behaviour reads and writes:
 * settings, score, lives, difficulty values, the current boss or dialogue, and shared managers.
 * StartNewGame resets that state, copies the values for the chosen difficulty and asks
 * loadingScreen to load the stage. Instance helpers supply coroutines that run on game time
 * (Time.deltaTime times gameTimeScalar), a typewriter for dialogue text, short frame freezes
 * through Time.timeScale, audio fades and temporary input locks. thePlayer and steamManager are
 * resolved lazily on first read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using UnityEngine.UI;


namespace WitchThief
{
	public class WitchThiefBehaviour : SuperBehaviour
	{
        #region GAME SETTINGS
        /// <summary>
        /// Static fields here and below are shared by all instances for the whole session, so a
        /// change made by one behaviour is seen by every other.
        /// </summary>
        public static bool cheatsEnabled = false;
        public static bool IsDemo = false;
        public static int demoLevelIndex = 0;
        /// <summary>
        /// Scales Time.deltaTime in the game-time helpers below; at 0 their timers stop advancing.
        /// </summary>
        public static float gameTimeScalar = 1.0f;
        public static float gameUIScale = 1.0f;
        
        private static Player _thePlayer;

 		public static string currentStageLoadName = "MainMenu";
        public static string currentActiveStageName = "MainMenu";
 		
        public static Rewired.InputManager rewiredInputManager;

        public static List<TargetableObject> targetList = new List<TargetableObject>();

		#endregion

		#region SESSION MANAGEMENT
        static SteamManager _steamManager;
        public static CameraControl camRig;
        public static ScreenShotCameraControl screenshotCamera;
        public static GUI_GUIManager guiManager;
        public static LoadingScreenManager loadingScreen;
        public static MetaGameContainer metaGameContainer;
        public static Options.OptionsInterface optionsInterface;
        public static AudioController audioController;
        /// <summary>
        /// The only per-instance field in this region; it switches this object's debug logging on
        /// or off.
        /// </summary>
        public bool debugThis;
        public static int playedWitch;
        public static int playedWizard;
        public static int summonedWallCount;
        public static int summonedWallCountMax = 64;
        public static bool playerEngaged;
        public static Boss currentBoss;
        public static Dialogue currentDialogue;
        public static Cutscene currentCutscene;
        public static Conversation currentConversation;
        public static bool skipDiaglogue;
        protected static bool typingDiaglogue;
        public enum AvailableLanguages { English };
        public static AvailableLanguages currentLangauge;
        public static bool SwordMaidenUnlocked;
        public static bool DollMakerUnlocked;
		#endregion

		#region SESSION DATA
		public enum PlayerSelection { Witch = 0, Wizard = 1, SwordMaiden = 2, DollMaker = 3, None = 99 };
		public static PlayerSelection currentPlayerSelection;
        public static WeaponV3 storedPlayerWeapon;
        public static int storedPlayerWeaponGrade;
		public enum Difficulty { Easy, Medium, Hard, Insane, Passive, Demo };
		public static Difficulty sessionDifficulty;
		public enum gameState { Menu, Playing, Paused, Dead, StageComplete, Cutscene, Tutorial, Feedback, Screenshot };
		public static gameState currentState = gameState.Playing;
        /// <summary>
        /// The current* values are copied from the per-difficulty constants by StartNewGame; the
        /// multiplier runs from 0 for Passive to 3 for Insane.
        /// </summary>
        public static float currentDifficultyMultiplier = 1.0f;
        public static float difficultyEasyMultipier = 0.5f;
        public static float difficultyMediumMultipier = 1.0f;
        public static float difficultyHardMultipier = 2.0f;
        public static float difficultyInsaneMultipier = 3.0f;
        public static float difficultyPassiveMultipier = 0.0f;
        public static float currentDiffBulletSpeed = 1.0f;
        public static float diffBulletSpeedEasy = 0.75f;
        public static float diffBulletSpeedMedium = 1.0f;
        public static float diffBulletSpeedHard = 1.2f;
        public static float diffBulletSpeedInsane = 1.5f;
        public static float currentDiffBulletEmit = 1.0f;
        public static float diffBulletEmitEasy = 0.5f;
        public static float diffBulletEmitMedium = 1.0f;
        public static float diffBulletEmitHard = 1.5f;
        public static float diffBulletEmitInsane = 2.0f;
		/// <summary>
		/// Score thresholds run from the highest rank to the lowest; F and P are both 0.
		/// </summary>
		public static int scoreRankAplus = 150000;
        public static int scoreRankA = 100000;
        public static int scoreRankB = 50000;
        public static int scoreRankC = 30000;
        public static int scoreRankD = 20000;
        public static int scoreRankE = 10000;
        public static int scoreRankF = 0;
        public static int scoreRankP = 0;
		public static int spellCardTotal;
        public static int spellCardsCollected;
        public static int currentScore;
        public static int enemyScore;
        public static int spellCardScore;
        public static int pickupScore;
        public static int reviveScore;
        public static int accumulatedScore;
        public static int grazeCount;
        public static int grazeScore;
        public static float weaponDropBonus;
        /// <summary>
        /// 999 holds only until StartNewGame replaces it with the difficulty's starting lives.
        /// </summary>
        public static int currentLives = 999;
        public static int numberOfDeaths = 0;
        public static int startingLivesEasy = 10;
        public static int startingLivesMedium = 4;
        public static int startingLivesHard = 2;
        public static int startingLivesInsane = 1;
        public static int startingLivesPassive = 999;
        public static float stageTime = 0;
		#endregion
        /// <summary>
        /// SettingUp
        /// </summary>
        #region GAME SETUP
        public static Player thePlayer
        {
            get
            {
                // When no player is stored, this asks metaGameContainer to spawn one and then
                // returns whatever _thePlayer holds after that call.
                if (_thePlayer == null)
                {
                    metaGameContainer.SpawnPlayer();
                }
                return _thePlayer;
            }

            set
            {
                _thePlayer = value;
            }
        }

        public static SteamManager steamManager
        {
            get
            {
                // Resolved once: an existing SteamManager in the scene is reused, otherwise the
                // SteamManager prefab is loaded from Resources and instantiated. Later reads
                // return the cached object.
                if (_steamManager == null)
                {
                    if (GameObject.FindObjectOfType<SteamManager>() != null)
                    {
                        _steamManager = GameObject.FindObjectOfType<SteamManager>();
                    }
                    else
                    {
                        _steamManager = (SteamManager)Instantiate(Resources.Load<SteamManager>("SteamManager"));
                    }
                }
                return _steamManager;
            }

            set
            {
                _steamManager = value;
            }
        }

        /// <summary>
        /// Looks up Rewired player 0 on every read instead of caching it.
        /// </summary>
        [HideInInspector]
        public Rewired.Player rewiredInput { get { return Rewired.ReInput.players.GetPlayer(0); } }

        /// <summary>
        /// Resets session score, lives, weapon and spell card counters, applies the chosen
        /// difficulty, then hands stageName to loadingScreen after storing it as
        /// currentStageLoadName.
        /// </summary>
        public void StartNewGame(Difficulty newDifficulty, string stageName)
		{
            stageTime = 0;
            currentScore = 0;
            enemyScore = 0;
            spellCardScore = 0;
            pickupScore = 0;
            reviveScore = 0;
            grazeScore = 0;
            accumulatedScore = 0;
            grazeCount = 0;
            currentLives = 0;
            numberOfDeaths = 0;
            currentBoss = null;
            // Game time stops here, so every game-time timer stays frozen until gameTimeScalar is
            // set again elsewhere.
            gameTimeScalar = 0.0f;

            currentStageLoadName = stageName;
            storedPlayerWeapon = null;
            storedPlayerWeaponGrade = 1;
            spellCardTotal = 0;
            spellCardsCollected = 0;

			sessionDifficulty = newDifficulty;
            // Each difficulty sets four values together. For example, Hard gives multiplier 2.0, 2
            // lives, bullet speed 1.2 and emission 1.5; Demo reuses Medium's values but with 16
            // lives.
            if (sessionDifficulty == Difficulty.Easy)
            {
                currentDifficultyMultiplier = difficultyEasyMultipier;
                currentLives = startingLivesEasy;
                currentDiffBulletSpeed = diffBulletSpeedEasy;
                currentDiffBulletEmit = diffBulletEmitEasy;
            }
            else if (sessionDifficulty == Difficulty.Medium)
            {
                currentDifficultyMultiplier = difficultyMediumMultipier;
                currentLives = startingLivesMedium;
                currentDiffBulletSpeed = diffBulletSpeedMedium;
                currentDiffBulletEmit = diffBulletEmitMedium;
            }
            else if (sessionDifficulty == Difficulty.Hard)
            {
                currentDifficultyMultiplier = difficultyHardMultipier;
                currentLives = startingLivesHard;
                currentDiffBulletSpeed = diffBulletSpeedHard;
                currentDiffBulletEmit = diffBulletEmitHard;
            }
            else if (sessionDifficulty == Difficulty.Insane)
            {
                currentDifficultyMultiplier = difficultyInsaneMultipier;
                currentLives = startingLivesInsane;
                currentDiffBulletSpeed = diffBulletSpeedInsane;
                currentDiffBulletEmit = diffBulletEmitInsane;
            }
            else if (sessionDifficulty == Difficulty.Demo)
            {
                currentDifficultyMultiplier = difficultyMediumMultipier;
                currentLives = 16;
                currentDiffBulletSpeed = diffBulletSpeedMedium;
                currentDiffBulletEmit = diffBulletEmitMedium;
            }
            else
            {
                // Passive, and any value not listed above, lands here: difficulty multiplier 0,
                // 999 lives, and Medium bullet speed and emission.
                currentDifficultyMultiplier = difficultyPassiveMultipier;
                currentLives = startingLivesPassive;
                currentDiffBulletSpeed = diffBulletSpeedMedium;
                currentDiffBulletEmit = diffBulletEmitMedium;
            }
            
			if (debugThis) Debug.Log("Loading Scene with name " + stageName);
            // Loading is the last step, so every session value is in place before the new stage
            // starts.
            loadingScreen.LoadLevel(stageName);
		}
        #endregion
        /// <summary>
        /// GameMechanics
        /// </summary>
        #region GAMEPLAY MECHANICS
        void SpawnPlayer()
		{
			//If there is already a player, we don't want to create another one
			if (_thePlayer != null)
			{
				Debug.Log("There is already a player so we don't need to spawn one.");
				return;
			}

			//If there is a player in this level that has been placed as a decoration we will use that one...
			Player theFoundPlayer = GameObject.FindObjectOfType(typeof(Player)) as Player;
			// A Player already in the scene is adopted as is, keeping its own weapon, because the
			// method returns before the carry-over below.
			if (theFoundPlayer != null)
			{
				_thePlayer = theFoundPlayer;
				return;
			}

			//If not, we will spawn one as the correct type
			//First we need to find out where to spawn them
			PlayerSpawnpoint theSpawnpoint = FindSpawnPoint();
			Vector3 thePosition = Vector3.zero;
			Quaternion theRotation = Quaternion.identity;
			// Without a spawn point, the player appears at the world origin with no rotation.
			if (theSpawnpoint != null)
			{
				thePosition = theSpawnpoint.transform.position;
				theRotation = theSpawnpoint.transform.rotation;
			}
			else
			{
				Debug.Log("No spawn point!");
			}

			// The prefab is taken from metaGameContainer according to currentPlayerSelection.
			if (currentPlayerSelection == PlayerSelection.Witch)
			{
				_thePlayer = (Player)Instantiate(metaGameContainer.characterWitch, thePosition, theRotation);
			}
            else if (currentPlayerSelection == PlayerSelection.Wizard)
			{
				_thePlayer = (Player)Instantiate(metaGameContainer.characterWizard, thePosition, theRotation);
			}
            else if (currentPlayerSelection == PlayerSelection.SwordMaiden)
            {
                _thePlayer = (Player)Instantiate(metaGameContainer.characterSwordMaiden, thePosition, theRotation);
            }
            else if (currentPlayerSelection == PlayerSelection.DollMaker)
            {
                _thePlayer = (Player)Instantiate(metaGameContainer.characterDollMaker, thePosition, theRotation);
            }

            //Carry over the weapon and grade stored for this session
            if (storedPlayerWeapon != null)
            {
                // The session's stored weapon takes priority; otherwise the player falls back to
                // its weaponBase.
                _thePlayer.weaponCurrentEquipped = storedPlayerWeapon;
            }
            else
            {
                _thePlayer.weaponCurrentEquipped = _thePlayer.weaponBase;
            }
            // A grade of 0 leaves the prefab's own grade untouched; StartNewGame sets the stored
            // grade to 1.
            if (storedPlayerWeaponGrade != 0)
            {
                _thePlayer.weaponCurrentGrade = storedPlayerWeaponGrade;
            }
		}

		/// <summary>
		/// In builds, Resources.FindObjectsOfTypeAll also finds inactive spawn points, and the
		/// first one marked mainSpawnpoint wins. In the editor, or when none is marked, the first
		/// active PlayerSpawnpoint found is returned, or null if there is none.
		/// </summary>
		PlayerSpawnpoint FindSpawnPoint()
		{
			//If this is a build give the preference to the main spawnpoint...
			if (!Application.isEditor)
			{
				PlayerSpawnpoint[] spawnpoints = Resources.FindObjectsOfTypeAll(typeof(PlayerSpawnpoint)) as PlayerSpawnpoint[];
				foreach (PlayerSpawnpoint pt in spawnpoints)
				{
					if (pt.mainSpawnpoint)
					{
						return pt;
					}
				}
			}

			//...otherwise we'll take the first available spawnpoint
			PlayerSpawnpoint foundSpawnpoint = GameObject.FindObjectOfType<PlayerSpawnpoint>();

			return foundSpawnpoint;
		}
        #endregion
        /// <summary>
        /// UI HELPERS
        /// </summary>
        #region GLOBAL UI HELPERS
        //UI Object Typer
        public IEnumerator typewriter(string textToWrite, float characterSpeed)
        {
            // Clears the dialogue box and appends textToWrite one character per step, playing the
            // blip sound for each; typingDiaglogue stays true while it types.
            guiManager.gameUI.dialogueText.text = string.Empty;
            // A null text leaves the box empty and typingDiaglogue false.
            typingDiaglogue = textToWrite != null;
            if (textToWrite != null)
            {
                foreach (char letter in textToWrite.ToCharArray())
                {
                    // Setting skipDiaglogue from elsewhere stops typing at the next character; the
                    // full text is then written at once and both flags are cleared.
                    if (skipDiaglogue)
                    {
                        break;
                    }
                    guiManager.gameUI.dialogueText.text += letter;
                    if (audioController.uiConvoBlip != null)
                    {
                        audioController.uiConvoBlip.Play();
                    }
                    // Punctuation other than an apostrophe holds 40 times longer. With
                    // characterSpeed 0.02, a letter waits 0.02 s and a full stop 0.8 s. These
                    // waits follow Time.timeScale, not gameTimeScalar.
                    if (char.IsPunctuation(letter) && char.ToString(letter) != "'")
                    {
                        yield return new WaitForSeconds(characterSpeed * 40f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(characterSpeed);
                    }
                }
                skipDiaglogue = false;
                typingDiaglogue = false;
                guiManager.gameUI.dialogueText.text = textToWrite;
            }
            yield return null;
        }

        /// <summary>
        /// Works like typewriter but writes into any Text, and here apostrophes also get the long
        /// punctuation pause.
        /// </summary>
        public IEnumerator TypewriterGeneric(string textToWrite, float characterSpeed, Text textObject)
        {
            textObject.text = string.Empty;
            typingDiaglogue = textToWrite != null;
            if (textToWrite != null)
            {
                foreach (char letter in textToWrite.ToCharArray())
                {
                    if (skipDiaglogue)
                    {
                        break;
                    }
                    textObject.text += letter;
                    if (audioController.uiConvoBlip != null)
                    {
                        audioController.uiConvoBlip.Play();
                    }
                    if (char.IsPunctuation(letter))
                    {
                        yield return new WaitForSeconds(characterSpeed * 40f);
                    }
                    else
                    {
                        yield return new WaitForSeconds(characterSpeed);
                    }
                }
                skipDiaglogue = false;
                typingDiaglogue = false;
                textObject.text = textToWrite;
            }
            yield return null;
        }


        /// <summary>
        /// Counts game time and destroys this GameObject once destroyTime has passed; while
        /// gameTimeScalar is 0 it never finishes.
        /// </summary>
        public IEnumerator DestroyAfterTime(float destroyTime)
        {
            float timer = 0.0f;
            while (timer < destroyTime)
            {
                timer += Time.deltaTime * gameTimeScalar;
                yield return null;
            }
            Destroy(this.gameObject);
            yield return null;
        }
		#endregion

		#region SLOW MOTION MECHANICS
		/// <summary>
		/// Holds the running freeze coroutine so it can be stopped before a new one starts;
		/// freezingFrames is true while a freeze runs.
		/// </summary>
		IEnumerator freezeFrameCoroutine;
		bool freezingFrames;
		
		/// <summary>
		/// A request made while a freeze is already running is ignored rather than extending it.
		/// </summary>
		public void FreezeFrames( int frameCount )
		{
			if (!freezingFrames)
			{
				if(freezeFrameCoroutine != null)
				{
						StopCoroutine(freezeFrameCoroutine);
				}
				freezeFrameCoroutine = FreezeFrame (frameCount);
				StartCoroutine(freezeFrameCoroutine);
			}
		}

        IEnumerator FreezeFrame(int freezeFrameCount)
		{
			freezingFrames = true;
			int frameCount = 0;
			// Slows the whole engine to 1% for freezeFrameCount rendered frames, then sets the
			// scale to 1.0 whatever it was before.
			Time.timeScale = 0.01f;

			while (frameCount < freezeFrameCount)
			{
					frameCount++;
					yield return null;
			}

			Time.timeScale = 1.0f;
			freezingFrames = false;

			yield return null;
        }

		#endregion

		#region INPUT HELPERS
		public IEnumerator FadeAudioVolume(AudioSource targetSource, float targetIntensity, float fadeSpeed)
        {
            float currentIntensity = targetSource.volume;

            // Eases volume toward targetIntensity each frame and stops once it is within 0.01.
            // Fading from 1.0 to 0 with a step of 0.1 gives 0.9, 0.81 and so on until it drops
            // below 0.01. A step of 0, as when gameTimeScalar is 0, never ends.
            while (currentIntensity <= (targetIntensity - 0.01f) || currentIntensity >= (targetIntensity + 0.01f))
            {
                currentIntensity = Mathf.Lerp(currentIntensity, targetIntensity, Time.deltaTime * gameTimeScalar * fadeSpeed);
                targetSource.volume = currentIntensity;
                yield return null;
            }

            yield return null;
        }

        /// <summary>
        /// Disables every controller map of Rewired player 0, waits freezeTime seconds of engine
        /// time, then enables every map again.
        /// </summary>
        public IEnumerator FreezeInput(float freezeTime)
        {
            foreach (Rewired.ControllerMap reMap in rewiredInput.controllers.maps.GetAllMaps())
            {
                reMap.enabled = false;
            }
            yield return new WaitForSeconds(freezeTime);
            foreach (Rewired.ControllerMap reMap in rewiredInput.controllers.maps.GetAllMaps())
            {
                reMap.enabled = true;
            }
            yield return null;
        }

        public IEnumerator WaitForGameTime(float duration)
        {
            float timer = duration;
            // The loop continues while timer is at least 0, so even a duration of 0 lasts one
            // frame before the wait ends.
            while (timer >= 0)
            {
                timer -= Time.deltaTime * gameTimeScalar;
                yield return null;
            }
            yield return null;
        }
        #endregion

        #region POST PROCESSIGN HELPERS
        public static PostProcessingProfile currentPostProcessingProfile;
        #endregion
    }
}
