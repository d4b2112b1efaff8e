/*
 * Writes one chosen save-file lock when activated, as 1 when lockState is true and 0 otherwise.
 * The two character locks also add to their announcement counters and try the matching Steam
 * achievement.
 */
using UnityEngine;
using WitchThief;

public class SetSaveLockTrap : Trap
{
	public enum SaveLock { stage01, stage02, stage03, stage04, stage05, charSM, charDM}
	public SaveLock targetLock;
	[Tooltip("True means it will be UNLOCKED")]
	public bool lockState;

	private int lockStateInt;
	
	public override void Activate()
	{
		// The bool is turned into the 0/1 integer form that the save-file lock fields store.
		if (lockState)
			lockStateInt = 1;
		else
			lockStateInt = 0;
        
		if (targetLock == SaveLock.stage01)
		{
			SaveSystem.saveFile.StageLock_01 = lockStateInt;
		}
		else if (targetLock == SaveLock.stage02)
		{
			SaveSystem.saveFile.StageLock_02 = lockStateInt;
		}
		else if (targetLock == SaveLock.stage03)
		{
			SaveSystem.saveFile.StageLock_03 = lockStateInt;
		}
		else if (targetLock == SaveLock.stage04)
		{
			SaveSystem.saveFile.StageLock_04 = lockStateInt;
		}
		else if (targetLock == SaveLock.stage05)
		{
			SaveSystem.saveFile.StageLock_05 = lockStateInt;
		}
		else if (targetLock == SaveLock.charSM)
		{
			// The counter and the achievement do not depend on lockState: with lockState false the
			// flag is written as 0, yet Ann_SMUnlocked still rises by 1.
			SaveSystem.saveFile.SwordMaidenUnlocked = lockStateInt;
			SaveSystem.saveFile.Ann_SMUnlocked += 1;

			if (SteamManager.Initialized)
			{
                AchievementManager.UnlockAchievement(steamAchievements.a_Unlock_SM);
			}
		}
		else if (targetLock == SaveLock.charDM)
		{
			// Same as the SwordMaiden case: Ann_DMUnlocked rises by 1 and the achievement is tried
			// whatever lockState holds.
			SaveSystem.saveFile.DollMakerUnlocked = lockStateInt;
			SaveSystem.saveFile.Ann_DMUnlocked += 1;

			if (SteamManager.Initialized)
			{
				AchievementManager.UnlockAchievement(steamAchievements.a_Unlock_DM);
			}
		}
	}
}
