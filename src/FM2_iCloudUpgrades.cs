using System;
using System.Text;

/// <summary>
/// The power-up upgrades as one text for the cloud save: "version|count|n1|n2|...|", where each n
/// is the number of upgrade levels bought of one power-up, in a fixed order.
/// </summary>
public class FM2_iCloudUpgrades
{
	private const string VERSION = "1";
	private const char SEPARATOR = '|';

	private static readonly Type[] POWER_UPS = new Type[] {
		typeof(FM2_Shield),
		typeof(FM2_FastBull),
		typeof(FM2_Magnet),
		typeof(FM2_Hermes),
		typeof(FM2_HeroDefense),
		typeof(FM2_Cloak),
		typeof(FM2_Gliding),
		typeof(FM2_QuickStart),
		typeof(FM2_BonusLife)
	};

	private static FM2_iCloudUpgrades instance;

	public static FM2_iCloudUpgrades Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new FM2_iCloudUpgrades();
			}
			return instance;
		}
	}

	public string SaveTo_iCloud()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(VERSION).Append(SEPARATOR).Append(POWER_UPS.Length).Append(SEPARATOR);
		foreach (Type powerUp in POWER_UPS)
		{
			int bought = PlayerPrefsWrapper.GetInt(FM2_PowerUpBase.LevelKey(powerUp), 0);
			sb.Append(bought).Append(SEPARATOR);
		}
		return sb.ToString();
	}

	/// <summary>
	/// Sets the upgrade levels from a SaveTo_iCloud text. False, with nothing changed, for a text
	/// of another version or form.
	/// </summary>
	public bool LoadFrom_iCloud(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		string[] fields = text.Split(SEPARATOR);
		int count;
		if (fields.Length < 2 || fields[0] != VERSION || !int.TryParse(fields[1], out count)
			|| count != POWER_UPS.Length || fields.Length < 2 + count)
		{
			return false;
		}
		int[] bought = new int[count];
		for (int i = 0; i < count; i++)
		{
			if (!int.TryParse(fields[2 + i], out bought[i]) || bought[i] < 0)
			{
				return false;
			}
		}
		for (int i = 0; i < count; i++)
		{
			PlayerPrefsWrapper.SetInt(FM2_PowerUpBase.LevelKey(POWER_UPS[i]), bought[i]);
		}
		return true;
	}
}
