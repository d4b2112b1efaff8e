/*
 * Drives an in-game debug panel and a session summary. Update toggles the panel with the O key,
 * always shows the player's state, and fills the performance, bullet and meta sections only when
 * their display flags are set, reading shared game state from the base class. The static totals
 * are reset in Start, and on quit each enabled section is logged and the cursor is unlocked and
 * shown.
 */
using UnityEngine;
using WitchThief;

namespace WitchThief
{
    public class SessionDebugInfo : WitchThiefBehaviour
    {
        [Header("Debug Control"), Tooltip("The debug panel on the in game UI")]
        public GUI_GameDebugPanel gameDebugPanel;
        [Tooltip("Display the debug panel.")]
        public bool displayDebugPanel;
        [Tooltip("Display Info for the performace")]
        public bool displayPerformanceInfo;
        [Tooltip("Display Info for the Bullets")]
        public bool displayBulletInfo;
        [Tooltip("Display Info for the Meta Game")]
        public bool displayMetaInfo;

        [Tooltip("Handles if the data at session end should be spat into the consle.")]
        public bool outputToConsole = true;

        [Header("Performance Info"), Tooltip("Info for the performace")]
        public float averageFrameRate;
        public float currentFrameRate;
        /// <summary>
        /// Length in seconds of each frame rate sampling window used by DetermineAverageFramerate.
        /// </summary>
        private float refreshTime = 0.1f;

        [Header("Game Info"), Tooltip("Info for the game itself")]
        public int bulletsCurrentlyActive;
        public int bulletTotal;
        public int bulletMostActive;
        public int playerScore;
        public int enemiesSlain;
        public string currentBossName;

        /// <summary>
        /// Static, so shared by all instances and kept across scene loads until Start resets them.
        /// </summary>
        public static int bulletsSpawnedTotal = 0;
        public static int enemiesSlainTotal = 0;

        private int frameCounter = 0;
        private float timeCounter = 0.0f;
        private float lastFramerate = 0.0f;

        private string timeMinSec;

        // Use this for initialization
        void Start()
        {
            // The panel is used every frame in Update, so one must be assigned or found here.
            if (gameDebugPanel == null)
            {
                gameDebugPanel = FindObjectOfType<GUI_GameDebugPanel>();
            }

            averageFrameRate = 0;
            currentFrameRate = 0;
            bulletsCurrentlyActive = 0;
            bulletTotal = 0;
            bulletMostActive = 0;
            playerScore = 0;
            enemiesSlain = 0;
            // Resetting the statics here makes each session's totals start from zero.
            bulletsSpawnedTotal = 0;
            enemiesSlainTotal = 0;
            frameCounter = 0;
            timeCounter = 0.0f;
            lastFramerate = 0.0f;
            currentBossName = "";
        }

        void Update()
        {
            // Debug panel activation
            if (Input.GetKeyDown(KeyCode.O))
            {
                displayDebugPanel = !displayDebugPanel;
            }
            gameDebugPanel.DisplayDebugPanel(displayDebugPanel);

            // Checks for a held key rather than a press, so the score rises by one per frame,
            // about 60 a second at 60 frames a second.
            if (Input.GetKey(KeyCode.I))
            {
                currentScore += 1;
            }

            //update playing state text
            gameDebugPanel.playingStateValue.text = thePlayer.currentPlayerState.ToString();

            // Performance Info
            if (displayPerformanceInfo)
            {
                DetermineAverageFramerate();
                // Truncates to a whole number but keeps the float type; 59.8 becomes 59.
                averageFrameRate = (int)averageFrameRate;
                gameDebugPanel.averageFPS.text = averageFrameRate.ToString();
                // Instantaneous rate from this frame alone: a deltaTime of 0.02 shows 50.
                gameDebugPanel.lastFrameFPS.text = (1 / Time.deltaTime).ToString();
            }

            // Bullet Info
            if (displayBulletInfo)
            {
                //get current active bullets
                bulletsCurrentlyActive = Bullet.allBullets.Count;
                //get current total bullets
                bulletTotal = bulletsSpawnedTotal;
                
                // Keeps the session peak, tracked only while bullet info is displayed.
                if (bulletsCurrentlyActive > bulletMostActive)
                {
                    bulletMostActive = bulletsCurrentlyActive;
                }
                //exports
                gameDebugPanel.currentBullets.text = bulletsCurrentlyActive.ToString();
                gameDebugPanel.mostBullets.text = bulletMostActive.ToString();
                gameDebugPanel.totalBullets.text = bulletTotal.ToString();
            }

            // Metat Info
            if (displayMetaInfo)
            {
                gameDebugPanel.difficulty.text = sessionDifficulty.ToString();

                playerScore = currentScore;
                gameDebugPanel.playerScore.text = playerScore.ToString();

                enemiesSlain = enemiesSlainTotal;
                gameDebugPanel.enemiesSlain.text = enemiesSlain.ToString();

                // With no current boss the label reads No Boss.
                if (currentBoss == null)
                {
                    currentBossName = "No Boss"; 
                }
                else
                {
                    currentBossName = currentBoss.name;
                }
                gameDebugPanel.bossName.text = currentBossName;

                gameDebugPanel.gameStateValue.text = currentState.ToString();
                gameDebugPanel.gameStageValue.text = currentStageLoadName;

                // time
                timeMinSec = string.Format("{0}:{1:00}", (int)stageTime / 60, (int)stageTime % 60);
                gameDebugPanel.stageTimerValue.text = timeMinSec;

                gameDebugPanel.grazeCountValue.text = grazeCount.ToString();

            }
        }


        void OnApplicationQuit()
        {
            if (outputToConsole)
            {
                Debug.Log("SESSION INFO");

                // Frame rate, active and peak bullets, score and enemy count are the values Update
                // last cached while their section was displayed.
                if (displayPerformanceInfo)
                {
                    Debug.Log("INFO: Last frame FPS = " + (1 / Time.deltaTime));
                    Debug.Log("INFO: Average FPS = " + averageFrameRate);
                }

                if (displayBulletInfo)
                {
                    Debug.Log("INFO: Current active Bullets = " + bulletsCurrentlyActive);
                    Debug.Log("INFO: Most active Bullets = " + bulletMostActive);
                    Debug.Log("INFO: Total Bullets = " + bulletsSpawnedTotal);
                }

                if (displayMetaInfo)
                {
                    Debug.Log("INFO: Game difficulty = " + sessionDifficulty);
                    Debug.Log("INFO: Player Score = " + playerScore);
                    Debug.Log("INFO: Enemies Slain = " + enemiesSlain);
                    Debug.Log("INFO: Current Boss = " + currentBossName);
                    Debug.Log("INFO: Current Game State = " + currentState);
                    Debug.Log("INFO: Current Game Stage = " + currentStageLoadName);

                    // time
                    timeMinSec = string.Format("{0}:{1:00}", (int)stageTime / 60, (int)stageTime % 60);
                    Debug.Log("INFO: Session Time = " + timeMinSec);

                    Debug.Log("INFO: Grazed Bullet Count = " + grazeCount);

                }


                Debug.Log("END SESSION INFO");
            }

            // Runs whether or not outputToConsole is set, leaving the cursor visible and unlocked.
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }


        /// <summary>
        /// Counts frames and elapsed time until the window reaches refreshTime, then divides the
        /// two and starts a new window; the frame that closes a window is not counted. At a steady
        /// 60 frames a second about six frames fill the 0.1-second window, giving roughly 6 / 0.1 =
        /// 60. Between refreshes it returns the last computed rate, which is 0 until the first
        /// window closes, and it only runs while performance info is displayed.
        /// </summary>
        private void DetermineAverageFramerate()
        {
            if (timeCounter < refreshTime)
            {
                timeCounter += Time.deltaTime;
                frameCounter++;
            }
            else
            {
                //This code will break if you set your m_refreshTime to 0, which makes no sense.
                lastFramerate = (float)frameCounter / timeCounter;
                frameCounter = 0;
                timeCounter = 0.0f;
            }
            averageFrameRate = lastFramerate;
        }
    }
}
