using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's outfits: which ones are owned (the inventory) and which one is worn in each slot,
/// kept in prefs under "_outfit/..." keys. The catalogue of outfits is what Resources holds under
/// "_outfit" plus every OutfitItem that initializes.
/// </summary>
public static class OutfitManager
{
	private const string PREFIX = "_outfit/";
	private const string CATALOGUE_PATH = "_outfit";
	/// <summary>
	/// The next free inventory index; entries are numbered from 1, so it is the number of owned
	/// outfits plus one.
	/// </summary>
	private const string INVENTORY_COUNT_KEY = "_outfit/inventory/count";
	private const string INVENTORY_KEY = "_outfit/inventory/";
	private const string SLOT_KEY = "_outfit/slot/";
	private const char ICLOUD_SEPARATOR = '#';

	private static readonly Dictionary<string, OutfitItem> catalogue = new Dictionary<string, OutfitItem>();
	private static readonly Dictionary<OutfitType, OutfitItem> wornInstances = new Dictionary<OutfitType, OutfitItem>();

	/// <summary>
	/// For every slot type, the catalogue outfits earned that way that the player does not own
	/// yet (an empty array when there are none).
	/// </summary>
	public static Dictionary<OutfitType, OutfitItem[]> GetPossibleToAchive(OutfitItemAchieveType achieveType)
	{
		LoadCatalogue();
		Dictionary<OutfitType, List<OutfitItem>> found = new Dictionary<OutfitType, List<OutfitItem>>();
		foreach (OutfitType type in System.Enum.GetValues(typeof(OutfitType)))
		{
			found[type] = new List<OutfitItem>();
		}
		foreach (OutfitItem item in catalogue.Values)
		{
			if (item != null && item.AchieveType == achieveType && !IsOwned(item.outfitName))
			{
				found[item.Type].Add(item);
			}
		}
		Dictionary<OutfitType, OutfitItem[]> result = new Dictionary<OutfitType, OutfitItem[]>();
		foreach (KeyValuePair<OutfitType, List<OutfitItem>> pair in found)
		{
			result[pair.Key] = pair.Value.ToArray();
		}
		return result;
	}

	/// <summary>
	/// Adds the outfit to the inventory (once) and, if nothing is worn in its slot yet, puts it on.
	/// </summary>
	public static void EarnOutfit(OutfitItem item, OutfitItemAchieveType achieveType)
	{
		if (item == null || string.IsNullOrEmpty(item.outfitName))
		{
			return;
		}
		Register(item);
		if (!IsOwned(item.outfitName))
		{
			int next = InventoryNext();
			PlayerPrefsWrapper.SetString(INVENTORY_KEY + next, item.outfitName);
			PlayerPrefsWrapper.SetInt(INVENTORY_COUNT_KEY, next + 1);
			Debug.Log("Outfit " + item.outfitName + " earned (" + achieveType + ")");
		}
		if (string.IsNullOrEmpty(PlayerPrefsWrapper.GetString(SLOT_KEY + item.Type, string.Empty)))
		{
			PlayerPrefsWrapper.SetString(SLOT_KEY + item.Type, item.outfitName);
		}
	}

	/// <summary>
	/// Puts an outfit the player owns on in its slot (the market's costume page); one not owned is
	/// left off.
	/// </summary>
	public static void Wear(OutfitItem item)
	{
		if (item != null && IsOwned(item.outfitName))
		{
			PlayerPrefsWrapper.SetString(SLOT_KEY + item.Type, item.outfitName);
		}
	}

	/// <summary>
	/// The outfit worn in the slot: the instance on Perseus' model if one is up, else the
	/// catalogue outfit of that name; defaultItem when nothing is worn or it is unknown.
	/// </summary>
	public static OutfitItem GetOutfitInTypeSlot(OutfitType type, OutfitItem defaultItem)
	{
		string name = PlayerPrefsWrapper.GetString(SLOT_KEY + type, string.Empty);
		if (string.IsNullOrEmpty(name))
		{
			return defaultItem;
		}
		OutfitItem worn;
		if (wornInstances.TryGetValue(type, out worn) && worn != null && worn.outfitName == name)
		{
			return worn;
		}
		LoadCatalogue();
		OutfitItem item;
		if (catalogue.TryGetValue(name, out item) && item != null)
		{
			return item;
		}
		return defaultItem;
	}

	/// <summary>
	/// The outfit prefs as "key#value#key#value#...": the inventory count, each inventory entry and
	/// each worn slot.
	/// </summary>
	public static string BuildiCloudString()
	{
		StringBuilder sb = new StringBuilder();
		int next = InventoryNext();
		Append(sb, INVENTORY_COUNT_KEY, next.ToString());
		for (int i = 1; i < next; i++)
		{
			Append(sb, INVENTORY_KEY + i, PlayerPrefsWrapper.GetString(INVENTORY_KEY + i, string.Empty));
		}
		foreach (OutfitType type in System.Enum.GetValues(typeof(OutfitType)))
		{
			string worn = PlayerPrefsWrapper.GetString(SLOT_KEY + type, string.Empty);
			if (!string.IsNullOrEmpty(worn))
			{
				Append(sb, SLOT_KEY + type, worn);
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// Restores the outfit prefs from a BuildiCloudString text; keys outside "_outfit/" are
	/// ignored.
	/// </summary>
	public static void LoadiCloudString(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		string[] parts = text.Split(ICLOUD_SEPARATOR);
		for (int i = 0; i + 1 < parts.Length; i += 2)
		{
			string key = parts[i];
			if (!key.StartsWith(PREFIX))
			{
				continue;
			}
			if (key == INVENTORY_COUNT_KEY)
			{
				int count;
				if (int.TryParse(parts[i + 1], out count))
				{
					PlayerPrefsWrapper.SetInt(key, count);
				}
			}
			else
			{
				PlayerPrefsWrapper.SetString(key, parts[i + 1]);
			}
		}
	}

	internal static void Register(OutfitItem item)
	{
		if (item == null || string.IsNullOrEmpty(item.outfitName))
		{
			return;
		}
		OutfitItem known;
		if (!catalogue.TryGetValue(item.outfitName, out known) || known == null)
		{
			catalogue[item.outfitName] = item;
		}
	}

	internal static void Unregister(OutfitItem item)
	{
		if (item == null || item.outfitName == null)
		{
			return;
		}
		OutfitItem known;
		if (catalogue.TryGetValue(item.outfitName, out known) && known == item)
		{
			catalogue.Remove(item.outfitName);
		}
		if (wornInstances.TryGetValue(item.Type, out known) && known == item)
		{
			wornInstances.Remove(item.Type);
		}
	}

	internal static bool IsWorn(OutfitItem item)
	{
		return item != null && !string.IsNullOrEmpty(item.outfitName)
			&& PlayerPrefsWrapper.GetString(SLOT_KEY + item.Type, string.Empty) == item.outfitName;
	}

	internal static void SetWornInstance(OutfitItem item)
	{
		wornInstances[item.Type] = item;
	}

	private static bool IsOwned(string outfitName)
	{
		int next = InventoryNext();
		for (int i = 1; i < next; i++)
		{
			if (PlayerPrefsWrapper.GetString(INVENTORY_KEY + i, string.Empty) == outfitName)
			{
				return true;
			}
		}
		return false;
	}

	private static int InventoryNext()
	{
		return Mathf.Max(1, PlayerPrefsWrapper.GetInt(INVENTORY_COUNT_KEY, 1));
	}

	private static void Append(StringBuilder sb, string key, string value)
	{
		sb.Append(key).Append(ICLOUD_SEPARATOR).Append(value).Append(ICLOUD_SEPARATOR);
	}

	/// <summary>
	/// Adds the outfits Resources holds (the host may register them at any time) to the catalogue.
	/// </summary>
	private static void LoadCatalogue()
	{
		foreach (Object o in Resources.LoadAll(CATALOGUE_PATH, typeof(OutfitItem)))
		{
			Register(o as OutfitItem);
		}
	}
}
