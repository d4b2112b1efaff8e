/*
 * Finishes a stage when triggered. In a demo build, a level marked as the last demo level goes
 * straight to the ThanksForPlaying stage name. Otherwise the trap sets one stage lock in the save
 * file, copies the player's equipped weapon and its grade into static fields, and updates the
 * counters, playtime and achievement for the stage just played. It then sets the next stage name.
 * Both paths end the same way: they set the shared state to StageComplete and call
 * GameStateChange, so the stage name is assigned before the GUI manager is told.
 */
using UnityEngine;
using WitchThief;

public class EndStageTrap : Trap
{
    /// <summary>
    /// None leaves every save lock untouched; each other value maps to one StageLock field, Forest
    /// to 01 through Throne to 05.
    /// </summary>
    public enum UnlockableLevel { None, Forest, Castle, Cathedral, Library, Throne}

    public UnlockableLevel unlock;
    public bool lastDemoLevel;
    /// <summary>
    /// Written to currentStageLoadName when the stage completes outside the demo-end path; it is
    /// ignored on that path.
    /// </summary>
    public string nextStageName = "MainMenu";

    public override void Activate()
    {
        base.Activate();

        // The demo check comes first, so a demo's last level writes no save data, unlocks nothing
        // and ignores nextStageName.
        if(WitchThiefBehaviour.IsDemo && lastDemoLevel)
        {
            WitchThiefBehaviour.currentStageLoadName = "ThanksForPlaying";
            WitchThiefBehaviour.currentState = WitchThiefBehaviour.gameState.StageComplete;
            WitchThiefBehaviour.guiManager.GameStateChange();
        }
        else
        {
            // Locks are only ever set to 1 here, so finishing a stage again leaves them unchanged.
            if (unlock == UnlockableLevel.Forest)
                SaveSystem.saveFile.StageLock_01 = 1;
            else if (unlock == UnlockableLevel.Castle)
                SaveSystem.saveFile.StageLock_02 = 1;
            else if (unlock == UnlockableLevel.Cathedral)
                SaveSystem.saveFile.StageLock_03 = 1;
            else if (unlock == UnlockableLevel.Library)
                SaveSystem.saveFile.StageLock_04 = 1;
            else if (unlock == UnlockableLevel.Throne)
                SaveSystem.saveFile.StageLock_05 = 1;

            // Done before the stage-name branch, so the weapon is stored even when the current
            // stage name matches none of the five cases below.
            WitchThiefBehaviour.storedPlayerWeapon = WitchThiefBehaviour.thePlayer.weaponCurrentEquipped;
            WitchThiefBehaviour.storedPlayerWeaponGrade = WitchThiefBehaviour.thePlayer.weaponCurrentGrade;

			//Do a whole bunch of save crap
			if (WitchThiefBehaviour.currentStageLoadName == "Stage01-Forest")
			{
				// currentStageLoadName still holds the stage being finished, because it is
				// overwritten only after this chain. Ann_ counters add 1 per completion, so a
				// stage finished twice leaves 2. A name matching none of the five cases records no
				// stats and no achievement.
				SaveSystem.saveFile.Ann_CastleUnlocked += 1;
				SaveSystem.saveFile.stat_ForestLevelCompletedTotal += 1;
				// stageTime is added rather than assigned, so playtime totals sum every completed
				// run of the stage.
				SaveSystem.saveFile.stat_ForestPlaytime += WitchThiefBehaviour.stageTime;
                // The achievement is attempted only when Steam has initialised; otherwise the
                // completion is still counted in the save file but not reported.
                if (SteamManager.Initialized)
                {
                    AchievementManager.UnlockAchievement(steamAchievements.a_ForestComplete);
                }
			}
			else if (WitchThiefBehaviour.currentStageLoadName == "Stage02-CastleGrounds")
			{
				SaveSystem.saveFile.Ann_CathedralUnlocked += 1;
				SaveSystem.saveFile.stat_CastleLevelCompletedTotal += 1;
				SaveSystem.saveFile.stat_CastlePlaytime += WitchThiefBehaviour.stageTime;
                if (SteamManager.Initialized)
                {
                    AchievementManager.UnlockAchievement(steamAchievements.a_CastleComplete);
                }
            }
			else if (WitchThiefBehaviour.currentStageLoadName == "Stage03-Cathedral")
			{
				SaveSystem.saveFile.Ann_LibraryUnlocked += 1;
				SaveSystem.saveFile.stat_CathedralLevelCompletedTotal += 1;
				SaveSystem.saveFile.stat_CathedralPlaytime += WitchThiefBehaviour.stageTime;
                if (SteamManager.Initialized)
                {
                    AchievementManager.UnlockAchievement(steamAchievements.a_CathComplete);
                }
            }
			else if (WitchThiefBehaviour.currentStageLoadName == "Stage04-Library")
			{
				SaveSystem.saveFile.Ann_ThroneUnlocked += 1;
				SaveSystem.saveFile.stat_LibraryLevelCompletedTotal += 1;
				SaveSystem.saveFile.stat_LibraryPlaytime += WitchThiefBehaviour.stageTime;
                if (SteamManager.Initialized)
                {
                    AchievementManager.UnlockAchievement(steamAchievements.a_LibraryComplete);
                }
            }
			else if (WitchThiefBehaviour.currentStageLoadName == "Stage05-ThroneRoom")
			{
				// Unlike the other stages, this announcement flag is set to 1 instead of
				// incremented, so repeat completions keep it at 1.
				SaveSystem.saveFile.Ann_StoryComplete = 1;
				SaveSystem.saveFile.stat_ThroneLevelCompletedTotal += 1;
				SaveSystem.saveFile.stat_ThronePlaytime += WitchThiefBehaviour.stageTime;
                if (SteamManager.Initialized)
                {
                    AchievementManager.UnlockAchievement(steamAchievements.a_ThroneComplete);
                }
            }

			// Assigned after the comparisons above, so those comparisons see the name of the stage
			// that just ended.
			WitchThiefBehaviour.currentStageLoadName = nextStageName;
            WitchThiefBehaviour.currentState = WitchThiefBehaviour.gameState.StageComplete;
            WitchThiefBehaviour.guiManager.GameStateChange();
        }
    }
}
