using Steamworks;

namespace WitchThief
{
// Steam achievement and stat API names.
public enum steamAchievements
{
	a_ForestComplete,
	a_CastleComplete,
	a_CathComplete,
	a_LibraryComplete,
	a_ThroneComplete,
	a_ForestAced,
	a_CastleAced,
	a_CathAced,
	a_LibraryAced,
	a_ThroneAced,
	a_Unlock_SM,
	a_Unlock_DM,
	a_JackoLanternBreak
}

public enum steamStats
{
	stat_Deaths,
	stat_CrystalCount,
	stat_PickupCount,
	stat_PropsBroken
}

// Sends achievements and stats to Steam. Callers check SteamManager.Initialized first.
public static class AchievementManager
{
	// Call to unlock an achievement.
	public static void UnlockAchievement (steamAchievements achievement) {
		SteamUserStats.SetAchievement (achievement.ToString ());
		SteamUserStats.StoreStats ();
	}

	// Call to add one to a stat.
	public static void IncrementStat (steamStats stat) {
		int statValue;
		SteamUserStats.GetStat (stat.ToString (), out statValue);
		SteamUserStats.SetStat (stat.ToString (), statValue + 1);
		SteamUserStats.StoreStats ();
	}
}
}
