/*
 * Persists across scenes as a single loading screen and switches scenes behind a curtain.
 * LoadLevel fades the curtain in, saves, and loads an intermediate "BlankLoadScreen" scene
 * followed by the requested one. It then resets the per-stage score and time values, marks the
 * game as playing, counts the stage start in the save file and fades the curtain out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WitchThief
{
    public class LoadingScreenManager : GUIBehaviour
    {
        public CanvasGroup loadingCurtainPanel;
        public Transform lobbySpawnPoint;

        private IEnumerator loadingSceneRoutine;

        void Start()
        {
            // Kept across scene loads; only the first instance registers itself in
            // WitchThiefBehaviour.loadingScreen, and any later copy destroys its game object.
            DontDestroyOnLoad(this);
            if (WitchThiefBehaviour.loadingScreen == null)
            {
                WitchThiefBehaviour.loadingScreen = this;
            }
            else
            {
                Debug.Log("Duplicate Loading Screen, Deleting Duplicate.");
                Destroy(gameObject);
            }

            loadingCurtainPanel.alpha = 0.0f;
        }

        public void LoadLevel(string sceneName)
        {
            // A new request stops the previous load coroutine before starting another.
            loadingCurtainPanel.alpha = 0.0f;

            if (loadingSceneRoutine != null)
            {
                StopCoroutine(loadingSceneRoutine);
            }
            loadingSceneRoutine = LoadScene(sceneName);
            StartCoroutine(loadingSceneRoutine);
        }

        private IEnumerator LoadScene(string sceneName)
        {
            yield return StartCoroutine(PanelFade(loadingCurtainPanel, 1.0f, 2f));

            SaveSystem.Save();

            // An empty active stage name is filled in from the stage being loaded.
            if (currentActiveStageName.Length <= 0)
            {
                currentActiveStageName = currentStageLoadName;
            }

            // Loading the blank scene in single mode unloads the current scene before the target
            // scene starts loading.
            AsyncOperation asyncLoadBlank = SceneManager.LoadSceneAsync("BlankLoadScreen");

            while (!asyncLoadBlank.isDone)
            {
                yield return null;
            }
            yield return null;
            yield return null;
            yield return null;

            // Start the asynchronous load of the target scene.
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);

            while (!asyncLoad.isDone)
            {
                yield return null;
            }
            yield return null;

            // These values are reset only after the target scene has finished loading.
            stageTime = 0;
            currentScore = 0;
            enemyScore = 0;
            spellCardScore = 0;
            pickupScore = 0;
            reviveScore = 0;
            grazeScore = 0;
            gameTimeScalar = 1f;

            currentState = gameState.Playing;

            // Stage starts are counted against currentStageLoadName, not the sceneName argument;
            // any other name adds no count.
            if (currentStageLoadName == "Stage01-Forest")
            {
                SaveSystem.saveFile.stat_ForestLevelStartedTotal++;
            }
            else if (currentStageLoadName == "Stage02-CastleGrounds")
            {
                SaveSystem.saveFile.stat_CastleLevelStartedTotal++;
            }
            else if (currentStageLoadName == "Stage03-Cathedral")
            {
                SaveSystem.saveFile.stat_CathedralLevelStartedTotal++;
            }
            else if (currentStageLoadName == "Stage04-Library")
            {
                SaveSystem.saveFile.stat_LibraryLevelStartedTotal++;
            }
            else if (currentStageLoadName == "Stage05-ThroneRoom")
            {
                SaveSystem.saveFile.stat_ThroneLevelStartedTotal++;
            }


            // Not yielded, so the routine ends while the curtain is still fading out at rate 3.
            StartCoroutine(PanelFade(loadingCurtainPanel, 0f, 3f));
        }
    }
}
