using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace WitchThief
{
/// <summary>
/// Static save store. It loads lazily on first access to saveFile.
/// </summary>
public static class SaveSystem
{
	// Bool to determine if you want to use Steam Cloud.
	public static bool useSteamCloud = false;

	/// <summary>
	/// This path is relative to persistentDataPath, so it keeps its leading slash for
	/// concatenation.
	/// </summary>
	private static string saveLocation = "/SavedGames.WTsave";
	private static string orgSaveLocation = "/SavedGames.WTsave";
	/// <summary>
	/// Load wipes any file with a different version and clears all PlayerPrefs, so changing this
	/// number discards every player's progress.
	/// </summary>
	private static int saveVersionNumber = 5;

	// Access "save file".
	private static SaveFile _saveFile;
	/// <summary>
	/// The first read can load, create or write a file on disk.
	/// </summary>
	public static SaveFile saveFile {
		get {
			// Check if there is currently no save file and create one if so.
			if (_saveFile == null)
				Load ();
			
			return _saveFile;
		}
		set {
			_saveFile = value;
		}
	}

	// Only allows the save file type to be read back from disk.
	private sealed class SaveFileBinder : SerializationBinder
	{
		/// <summary>
		/// Only the SaveFile type name is accepted. A field of any other class type added to
		/// SaveFile would make every load throw and reset.
		/// </summary>
		public override System.Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(SaveFile).FullName)
				return typeof(SaveFile);

			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
	}

	// Call to get where to save and load to.
	private static void GetSaveLocation(){
		// Use custom save location if on steam.
		if (SteamManager.Initialized) {
			// Each Steam user gets a subfolder, such as "/<id>/SavedGames.WTsave". It is created
			// first because File.Create does not create folders.
			saveLocation = "/" + Steamworks.SteamUser.GetSteamID().ToString () + orgSaveLocation;

			// Create save location first if it does not exist.
			if(!Directory.Exists ( Application.persistentDataPath + "/" + Steamworks.SteamUser.GetSteamID().ToString ())){
				Directory.CreateDirectory (Application.persistentDataPath + "/" + Steamworks.SteamUser.GetSteamID().ToString ());
			}
		} else {
			// Without Steam, this falls back to the shared path in the data folder root.
			saveLocation = orgSaveLocation;
		}
	}

	// Call to save into the save file.
	public static void Save () {

		// Apply version number.
		saveFile.version = saveVersionNumber;

		// Set Save location of the save file.
		GetSaveLocation ();

		// Open a binary formatter.
		BinaryFormatter bin = new BinaryFormatter ();

		// Create/Open up a file at the save location.
		FileStream file = File.Create (Application.persistentDataPath + saveLocation);

		// Save the save file we have to the file
		bin.Serialize (file, saveFile);

		// Close the file afterwards.
		file.Close ();
	}

	// Call to load the save file.
	public static void Load () {

		// Set save location for save file.
		GetSaveLocation ();

		// Check if file exists at location.
		if (File.Exists (Application.persistentDataPath + saveLocation)) {
			// Open a binary formatter.
			BinaryFormatter bin = new BinaryFormatter ();
			// The binder is only needed for reading. Save writes with a plain formatter.
			bin.Binder = new SaveFileBinder ();

			// Open a file at the save location.
			FileStream file = File.Open (Application.persistentDataPath + saveLocation, FileMode.Open);

			// If the file loaded is empty, fill it out properly.
			if (file.Length == 0){
				// Close file.
				file.Close ();
				// The file is closed before ResetSave because Save re-creates the same path.
				// ResetSave assigns a new SaveFile before saving, so the saveFile getter doesn't
				// re-enter Load.
				ResetSave ();
			} else {
				// Load the save file into this file.
				try {
					// Only SerializationException is caught. Other read errors propagate to the
					// caller.
					saveFile = (SaveFile)bin.Deserialize (file);
				} catch (SerializationException) {
					// A damaged file is filled out anew, as an empty one is.
					file.Close ();
					ResetSave ();
				}

				// Close the file afterwards.
				file.Close ();
			}




		} else {
			// Save file couldn't be found at location, start new save.
			ResetSave();
		}

		// See if the save file is out of date (Has a different version), reset if so. Only post dev.
		if(saveFile.version != saveVersionNumber){
			// A freshly reset file passes this check because Save stamps the current version.
			Debug.Log ("Save File Wrong Version. Wiping Prefs and starting save a new");
			// Tidy up the PlayerPrefs leftovers first.
			PlayerPrefs.DeleteAll ();
			ResetSave ();
		}
	}

	// Clears and recreates the save file.
	public static void ResetSave(){
		// Create new File.
		saveFile = new SaveFile();

		// Save it once to make sure the save file is already put in place
		Save();
	}

	// Call to unlock everything. Used for debugging right now.
	public static void UnlockSave()
	{
		// Unlock first time stuff. Bandaid since save file starts over.
		saveFile.FirstTimeSetup = 1;
		saveFile.FirstTimePlay = 1;

		// Characters
		saveFile.SwordMaidenUnlocked = 1;
		saveFile.DollMakerUnlocked = 1;

		// Stage Access.
		saveFile.StageLock_01 = 1;
		saveFile.StageLock_02 = 1;
		saveFile.StageLock_03 = 1;
		saveFile.StageLock_04 = 1;
		// Nothing here calls Save, so the unlocks reach disk only on a later Save.
		saveFile.StageLock_05 = 1;
	}
}

// Class that holds all the values that need to be saved.
[System.Serializable]
public class SaveFile{
	// Version Number.
	public int version;

	// To check if its the first time the player has played the game.
	public int FirstTimeSetup;
	// To check if its the fist time the player is playing.
	public int FirstTimePlay;

	// If sword maiden has been unlocked.
	public int SwordMaidenUnlocked;
	// Doll maker...
	public int DollMakerUnlocked;

	// Progress to unlock stages.
	public int StageLock_01;
	public int StageLock_02;
	public int StageLock_03;
	public int StageLock_04;
	public int StageLock_05;

	// Unlocked Galery items.
	public int Ann_SMUnlocked;
	public int Ann_DMUnlocked;
	public int Ann_CastleUnlocked;
	public int Ann_LibraryUnlocked;
	public int Ann_CathedralUnlocked;
	public int Ann_ThroneUnlocked;
	public int Ann_StoryComplete;

	// Gallery Special Art.
	public int Ann_TenThousandBullets; // To unlock the bullet gallery art.
	public int Ann_HundredThousandBullets; // To unlock the special (Updated) art for SM

	// Checking if the games have been completed with SM.
	public int Ann_DungeonMode;

	// High scores.
	public int totalHighscore;
	public int forestHighscore;
	public int castleHighscore;
	public int cathedralHighscore;
	public int libraryHighscore;
	public int throneHighscore;

	// GAME stats.
	public int stat_BulletsFiredTotal;
	public int stat_BulletsFiredPlayer;
	public int stat_BulletsFiredEnemy;
	public int stat_BulletsGrazedTotal;
	public int stat_DeathsPlayerTotal;
	public int stat_DeathsEnemiesTotal;
	public int stat_DeathsBossesTotal;
	public int stat_GamesStartedTotal;
	public int stat_GamesCompletedTotal;
	public int stat_WeaponPickupsCollected;
	public int stat_WeaponOrbsCollected;
	public int stat_WeaponBeamsCollected;
	public int stat_WeaponMissilesCollected;
	public int stat_WeaponLightningCollected;
	public int stat_WeaponIceCollected;
	public int stat_WeaponFireCollected;
	public int stat_WeaponSlashCollected;

	// LEVEL specific stats.
	public int stat_ForestLevelStartedTotal;
	public int stat_ForestLevelCompletedTotal;
	public int stat_ForestDeathsEnemies;
	public int stat_ForestDeathsPlayer;

	public int stat_CastleLevelStartedTotal;
	public int stat_CastleLevelCompletedTotal;
	public int stat_CastleDeathsEnemies;
	public int stat_CastleDeathsPlayer;

	public int stat_CathedralLevelStartedTotal;
	public int stat_CathedralLevelCompletedTotal;
	public int stat_CathedralDeathsEnemies;
	public int stat_CathedralDeathsPlayer;

	 public int stat_LibraryLevelStartedTotal;
	 public int stat_LibraryLevelCompletedTotal;
	 public int stat_LibraryDeathsEnemies;
	 public int stat_LibraryDeathsPlayer;

	public int stat_ThroneLevelStartedTotal;
	public int stat_ThroneLevelCompletedTotal;
	public int stat_ThroneDeathsEnemies;
	public int stat_ThroneDeathsPlayer;

	public float stat_ForestPlaytime;
	public float stat_CastlePlaytime;
	public float stat_CathedralPlaytime;
	public float stat_LibraryPlaytime;
	public float stat_ThronePlaytime;
	public float stat_PlaytimeTotal;

	// Player controls.
	//0 = off, 1 = on
	public int option_BulletDropDown = 3;
	/// <summary>
	/// Defaults apply only to a new SaveFile. BinaryFormatter restores stored values without
	/// running field initializers.
	/// </summary>
	public int option_AutoAim = 1;
}
}
