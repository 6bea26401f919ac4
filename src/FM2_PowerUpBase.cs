using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A power-up sold in the market as a row of upgrades bought with coins, one level after the
/// other. The level bought is kept in prefs ("FM2_&lt;class&gt;_level", 0 for none). Each power-up
/// of the loaded scene registers itself, so GetPowerUp&lt;T&gt;() finds it (null when the scene has
/// none).
/// </summary>
public abstract class FM2_PowerUpBase : FM_Item
{
	private static readonly Dictionary<Type, FM2_PowerUpBase> powerUps = new Dictionary<Type, FM2_PowerUpBase>();

	/// <summary>
	/// The item waiting on a purchase through the web portal; the portal clears it when the
	/// purchase fails.
	/// </summary>
	public static FM2_PowerUpBase _purchasedItem;

	/// <summary>
	/// The coin price of each upgrade level, from the first bought to the last.
	/// </summary>
	[SerializeField]
	private int[] upgradePrices = new int[0];

	public static T GetPowerUp<T>() where T : FM2_PowerUpBase
	{
		FM2_PowerUpBase powerUp;
		if (powerUps.TryGetValue(typeof(T), out powerUp) && powerUp != null)
		{
			return (T)powerUp;
		}
		return null;
	}

	internal static string LevelKey(Type powerUpType)
	{
		return "FM2_" + powerUpType.Name + "_level";
	}

	/// <summary>
	/// The upgrade levels, none bought included: one more than the prices.
	/// </summary>
	public int UpgradesCount
	{
		get { return (upgradePrices == null ? 0 : upgradePrices.Length) + 1; }
	}

	/// <summary>
	/// The upgrade level bought: 0 while none is, UpgradesCount - 1 with all.
	/// </summary>
	public int CurrentUpgradeIndex
	{
		get { return PlayerPrefsWrapper.GetInt(LevelKey(GetType()), 0); }
		protected set { PlayerPrefsWrapper.SetInt(LevelKey(GetType()), value); }
	}

	/// <summary>
	/// The power-up is given to the player (a Hermes battle trophy, a picked-up icon): one more
	/// upgrade level for free, if any is left. Power-ups with an effect in the run override this.
	/// </summary>
	public virtual void Execute()
	{
		if (CurrentUpgradeIndex + 1 < UpgradesCount)
		{
			CurrentUpgradeIndex = CurrentUpgradeIndex + 1;
		}
	}

	/// <summary>
	/// A tap on the market row buys the next upgrade level: for coins at its price (too few coins
	/// tell the market dialog how many are missing), or, for a power-up sold for money (an
	/// AppStoreItem beside it), through the portal, which gives the level once it is paid.
	/// </summary>
	public override void Click()
	{
		int next = CurrentUpgradeIndex + 1;
		if (next >= UpgradesCount)
		{
			return;
		}
		AppStoreItem product = GetComponent<AppStoreItem>();
		if (product != null)
		{
			InAppPurchase.Buy(this, product.ID, Upgrade, false);
		}
		else if (GameInfo.PurchaseForCoin(upgradePrices[next - 1]))
		{
			Upgrade();
			MarketPlace.Instance.SetCoin(GameInfo.GetTotalCoin(), false, false);
		}
		else
		{
			MarketDialog.Instance.Show(upgradePrices[next - 1] - GameInfo.GetTotalCoin());
		}
	}

	private void Upgrade()
	{
		CurrentUpgradeIndex = CurrentUpgradeIndex + 1;
	}

	/// <summary>
	/// The portal reports that the purchase of this item failed: nothing is given.
	/// </summary>
	public void PurchaseFailed()
	{
		Debug.Log("[FM2] purchase of " + DisplayName + " failed");
	}

	protected override void Awake()
	{
		base.Awake();
		// The first live one stays registered, so an icon that carries a copy of the power-up does
		// not take the market's place.
		FM2_PowerUpBase registered;
		if (!powerUps.TryGetValue(GetType(), out registered) || registered == null)
		{
			powerUps[GetType()] = this;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		FM2_PowerUpBase registered;
		if (powerUps.TryGetValue(GetType(), out registered) && registered == this)
		{
			powerUps.Remove(GetType());
		}
	}
}
