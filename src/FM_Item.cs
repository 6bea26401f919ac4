using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item the market sells; FM_Category lists them. An item is new until the player has seen it
/// in the opened shop: prefs remember the items seen, and the market button's badge counts the new
/// ones. A row of the opened shop is a button: a tap (Click) takes the item.
/// </summary>
public class FM_Item : BoxButton
{
	private const string SEEN_PREFIX = "FM_seen_";

	private static readonly List<FM_Item> items = new List<FM_Item>();

	[SerializeField]
	private string displayName;

	/// <summary>
	/// The name the shop shows; the class name when the scene gives none.
	/// </summary>
	public string DisplayName
	{
		get { return string.IsNullOrEmpty(displayName) ? GetType().Name : displayName; }
	}

	private string SeenKey
	{
		get { return SEEN_PREFIX + GetType().Name + "_" + displayName; }
	}

	/// <summary>
	/// How many of the market's items the player has not seen yet.
	/// </summary>
	internal static int NewItemsCount()
	{
		int count = 0;
		foreach (FM_Item item in items)
		{
			if (item != null && PlayerPrefsWrapper.GetInt(item.SeenKey, 0) == 0)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The shop has been opened: every item in it now counts as seen.
	/// </summary>
	internal static void MarkAllSeen()
	{
		foreach (FM_Item item in items)
		{
			if (item != null)
			{
				PlayerPrefsWrapper.SetInt(item.SeenKey, 1);
			}
		}
	}

	public override void Down()
	{
	}

	/// <summary>
	/// The row is tapped; the items sold override it.
	/// </summary>
	public override void Click()
	{
	}

	public override void Out()
	{
	}

	protected virtual void Awake()
	{
		if (!items.Contains(this))
		{
			items.Add(this);
		}
	}

	protected virtual void OnDestroy()
	{
		items.Remove(this);
	}
}
