/*
 * Fills the stats page from SaveSystem.saveFile each time the page is enabled, so the numbers
 * reflect the save at that moment rather than when the scene loaded. Counters are written with
 * ToString, while playtime totals go through FormatPlaytime as hours, minutes and seconds. Start
 * wires the back button once, and it fades back to the main page with its play button selected.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WitchThief {

    // Shows the stats kept in the save file.
    public class GUI_Stats : GUIBehaviour {

        /// <summary>
        /// Wired in Start, which Unity runs once, so reopening the page adds no second listener.
        /// </summary>
        public Button backButton;

        /// <summary>
        /// The total high score plus one score per stage, each read from the matching highscore
        /// field of the save.
        /// </summary>
        [Header("High Scores")]
        public Text tv_TotalHighscore;
        public Text tv_ForestHighscore;
        public Text tv_CastleHighscore;
        public Text tv_CathedralHighscore;
        public Text tv_LibraryHighscore;
        public Text tv_ThroneHighscore;

        /// <summary>
        /// Game-wide counters; only the total playtime among them is passed through FormatPlaytime.
        /// </summary>
        [Header("Game")]
        public Text tv_BulletsFiredTotal;
        public Text tv_BulletsFiredPlayer;
        public Text tv_BulletsFiredEnemy;
        public Text tv_BulletsGrazedTotal;
        public Text tv_DeathsPlayerTotal;
        public Text tv_DeathsEnemiesTotal;
        public Text tv_DeathsBossesTotal;
        public Text tv_GamesStartedTotal;
        public Text tv_GamesCompletedTotal;
        public Text tv_PlaytimeTotal;

        [Header("Weapons")]
        public Text tv_WeaponPickupsCollected;
        public Text tv_WeaponOrbsCollected;
        public Text tv_WeaponBeamsCollected;
        public Text tv_WeaponMissilesCollected;
        public Text tv_WeaponLightningCollected;
        public Text tv_WeaponIceCollected;
        public Text tv_WeaponFireCollected;
        public Text tv_WeaponSlashCollected;

        /// <summary>
        /// Each stage header has the same five labels (started, completed, enemy deaths, player
        /// deaths and playtime), filled from the matching stat_ fields.
        /// </summary>
        [Header("Forest")]
        public Text tv_ForestLevelStarted;
        public Text tv_ForestLevelCompleted;
        public Text tv_ForestDeathsEnemies;
        public Text tv_ForestDeathsPlayer;
        public Text tv_ForestPlaytime;

        [Header("Castle")]
        public Text tv_CastleLevelStarted;
        public Text tv_CastleLevelCompleted;
        public Text tv_CastleDeathsEnemies;
        public Text tv_CastleDeathsPlayer;
        public Text tv_CastlePlaytime;

        [Header("Cathedral")]
        public Text tv_CathedralLevelStarted;
        public Text tv_CathedralLevelCompleted;
        public Text tv_CathedralDeathsEnemies;
        public Text tv_CathedralDeathsPlayer;
        public Text tv_CathedralPlaytime;

        [Header("Library")]
        public Text tv_LibraryLevelStarted;
        public Text tv_LibraryLevelCompleted;
        public Text tv_LibraryDeathsEnemies;
        public Text tv_LibraryDeathsPlayer;
        public Text tv_LibraryPlaytime;

        [Header("Throne")]
        public Text tv_ThroneLevelStarted;
        public Text tv_ThroneLevelCompleted;
        public Text tv_ThroneDeathsEnemies;
        public Text tv_ThroneDeathsPlayer;
        public Text tv_ThronePlaytime;

        //================================================================================
        private void Start() {
            backButton.onClick.AddListener(backButtonClick);
        }

        //================================================================================
        void OnEnable() {

            // Reads through one local reference. Every label is rewritten on each enable, so none
            // keeps a stale value from an earlier visit.
            SaveFile save = SaveSystem.saveFile;

            // High Scores
            tv_TotalHighscore.text = save.totalHighscore.ToString();
            tv_ForestHighscore.text = save.forestHighscore.ToString();
            tv_CastleHighscore.text = save.castleHighscore.ToString();
            tv_CathedralHighscore.text = save.cathedralHighscore.ToString();
            tv_LibraryHighscore.text = save.libraryHighscore.ToString();
            tv_ThroneHighscore.text = save.throneHighscore.ToString();

            // Game
            tv_BulletsFiredTotal.text = save.stat_BulletsFiredTotal.ToString();
            tv_BulletsFiredPlayer.text = save.stat_BulletsFiredPlayer.ToString();
            tv_BulletsFiredEnemy.text = save.stat_BulletsFiredEnemy.ToString();
            tv_BulletsGrazedTotal.text = save.stat_BulletsGrazedTotal.ToString();
            tv_DeathsPlayerTotal.text = save.stat_DeathsPlayerTotal.ToString();
            tv_DeathsEnemiesTotal.text = save.stat_DeathsEnemiesTotal.ToString();
            tv_DeathsBossesTotal.text = save.stat_DeathsBossesTotal.ToString();
            tv_GamesStartedTotal.text = save.stat_GamesStartedTotal.ToString();
            tv_GamesCompletedTotal.text = save.stat_GamesCompletedTotal.ToString();
            // Playtime goes through FormatPlaytime instead of ToString, so the stored seconds show
            // as h:mm:ss.
            tv_PlaytimeTotal.text = FormatPlaytime(save.stat_PlaytimeTotal);

            // Weapons
            tv_WeaponPickupsCollected.text = save.stat_WeaponPickupsCollected.ToString();
            tv_WeaponOrbsCollected.text = save.stat_WeaponOrbsCollected.ToString();
            tv_WeaponBeamsCollected.text = save.stat_WeaponBeamsCollected.ToString();
            tv_WeaponMissilesCollected.text = save.stat_WeaponMissilesCollected.ToString();
            tv_WeaponLightningCollected.text = save.stat_WeaponLightningCollected.ToString();
            tv_WeaponIceCollected.text = save.stat_WeaponIceCollected.ToString();
            tv_WeaponFireCollected.text = save.stat_WeaponFireCollected.ToString();
            tv_WeaponSlashCollected.text = save.stat_WeaponSlashCollected.ToString();

            // Stages
            tv_ForestLevelStarted.text = save.stat_ForestLevelStartedTotal.ToString();
            tv_ForestLevelCompleted.text = save.stat_ForestLevelCompletedTotal.ToString();
            tv_ForestDeathsEnemies.text = save.stat_ForestDeathsEnemies.ToString();
            tv_ForestDeathsPlayer.text = save.stat_ForestDeathsPlayer.ToString();
            tv_ForestPlaytime.text = FormatPlaytime(save.stat_ForestPlaytime);

            tv_CastleLevelStarted.text = save.stat_CastleLevelStartedTotal.ToString();
            tv_CastleLevelCompleted.text = save.stat_CastleLevelCompletedTotal.ToString();
            tv_CastleDeathsEnemies.text = save.stat_CastleDeathsEnemies.ToString();
            tv_CastleDeathsPlayer.text = save.stat_CastleDeathsPlayer.ToString();
            tv_CastlePlaytime.text = FormatPlaytime(save.stat_CastlePlaytime);

            tv_CathedralLevelStarted.text = save.stat_CathedralLevelStartedTotal.ToString();
            tv_CathedralLevelCompleted.text = save.stat_CathedralLevelCompletedTotal.ToString();
            tv_CathedralDeathsEnemies.text = save.stat_CathedralDeathsEnemies.ToString();
            tv_CathedralDeathsPlayer.text = save.stat_CathedralDeathsPlayer.ToString();
            tv_CathedralPlaytime.text = FormatPlaytime(save.stat_CathedralPlaytime);

            tv_LibraryLevelStarted.text = save.stat_LibraryLevelStartedTotal.ToString();
            tv_LibraryLevelCompleted.text = save.stat_LibraryLevelCompletedTotal.ToString();
            tv_LibraryDeathsEnemies.text = save.stat_LibraryDeathsEnemies.ToString();
            tv_LibraryDeathsPlayer.text = save.stat_LibraryDeathsPlayer.ToString();
            tv_LibraryPlaytime.text = FormatPlaytime(save.stat_LibraryPlaytime);

            tv_ThroneLevelStarted.text = save.stat_ThroneLevelStartedTotal.ToString();
            tv_ThroneLevelCompleted.text = save.stat_ThroneLevelCompletedTotal.ToString();
            tv_ThroneDeathsEnemies.text = save.stat_ThroneDeathsEnemies.ToString();
            tv_ThroneDeathsPlayer.text = save.stat_ThroneDeathsPlayer.ToString();
            tv_ThronePlaytime.text = FormatPlaytime(save.stat_ThronePlaytime);
        }

        //================================================================================
        void backButtonClick() {

            // Fades this page out and the main page in, selecting its play button; the menu camera
            // is not moved.
            BaseButtonClick();
            menuManager.GoToPage(menuManager.guiMainMenu.gameObject, gameObject, menuManager.guiMainMenu.play.gameObject);
        }

        //================================================================================
        // Seconds as hours:minutes:seconds
        string FormatPlaytime(float seconds) {
            // The cast applies before the division, and / and % run left to right. For 3725.9 the
            // int is 3725, giving 3725 / 3600 = 1 hour, 3725 / 60 = 62 then 62 % 60 = 2 minutes,
            // and 3725 % 60 = 5 seconds, shown as 1:02:05. Minutes and seconds are padded to two
            // digits; hours are not and do not wrap, so 90000 gives 25:00:00.
            return string.Format("{0}:{1:00}:{2:00}", (int)seconds / 3600, (int)seconds / 60 % 60, (int)seconds % 60);
        }
    }
}
