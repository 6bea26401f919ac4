using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The cloud save. While the player has it switched on (IsActivated, kept in prefs), SaveState
/// writes the progress to the iCloud key-value store (P31Prefs) and LoadState brings it back: the
/// coins, the survival record, the power-up upgrades, the outfits and the objectives, with the date
/// and the device of the save.
/// </summary>
public class Game_iCloudManager
{
	private const string ACTIVATED_KEY = "iCloudActivated";

	private const string DATE_KEY = "save_date";
	private const string DEVICE_KEY = "save_device";
	private const string COINS_KEY = "save_coins";
	private const string METERS_KEY = "save_meters";
	private const string POWER_UPS_KEY = "save_powerups";
	private const string HELMETS_KEY = "save_helmets";
	private const string OBJECTIVES_KEY = "save_objectives";

	private static Game_iCloudManager instance;

	public static Game_iCloudManager GetInstance()
	{
		if (instance == null)
		{
			instance = new Game_iCloudManager();
		}
		return instance;
	}

	public bool IsActivated
	{
		get { return PlayerPrefsWrapper.GetInt(ACTIVATED_KEY, 0) > 0; }
		set { PlayerPrefsWrapper.SetInt(ACTIVATED_KEY, value ? 1 : 0); }
	}

	/// <summary>
	/// Writes the progress to the cloud store; false, writing nothing, while the cloud save is
	/// switched off.
	/// </summary>
	public bool SaveState()
	{
		if (!IsActivated)
		{
			return false;
		}
		P31Prefs.setString(DATE_KEY, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
		P31Prefs.setString(DEVICE_KEY, SystemInfo.deviceName);
		P31Prefs.setInt(COINS_KEY, GameInfo.GetTotalCoin());
		P31Prefs.setInt(METERS_KEY, LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL));
		P31Prefs.setString(POWER_UPS_KEY, FM2_iCloudUpgrades.Instance.SaveTo_iCloud());
		P31Prefs.setString(HELMETS_KEY, OutfitManager.BuildiCloudString());
		P31Prefs.setString(OBJECTIVES_KEY, ObjectiveController.GetObjectives());
		return P31Prefs.synchronize();
	}

	/// <summary>
	/// Puts the saved progress back on the device. False, changing nothing, while the cloud save is
	/// switched off or the store holds no save.
	/// </summary>
	public bool LoadState()
	{
		if (!IsActivated || !P31Prefs.hasKey(DATE_KEY))
		{
			return false;
		}
		GameInfo.SetTotalCoin(P31Prefs.getInt(COINS_KEY));
		// The record only grows, so a save with a lower record keeps the device's.
		LevelLoader.Instance.SetLevelProgress(Constants.LevelPack.SURVIVAL, 0, P31Prefs.getInt(METERS_KEY));
		FM2_iCloudUpgrades.Instance.LoadFrom_iCloud(P31Prefs.getString(POWER_UPS_KEY));
		OutfitManager.LoadiCloudString(P31Prefs.getString(HELMETS_KEY));
		string objectives = P31Prefs.getString(OBJECTIVES_KEY);
		if (!string.IsNullOrEmpty(objectives))
		{
			ObjectiveController.SetObjectives(objectives);
		}
		PlayerPrefsWrapper.Save();
		return true;
	}
}
