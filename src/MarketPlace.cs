using UnityEngine;

/// <summary>
/// The shop panel with the player's coin counter. Show opens it (activating its object) and shows
/// a coin sum; Hide closes it. The counter can roll to a new sum instead of jumping to it. Opening
/// the shop counts its items as seen, so the new-items badges go down.
/// </summary>
public class MarketPlace : MonoBehaviour
{
	private const string BUY_SOUND = "Market/Buy";

	public static MarketPlace Instance { get; private set; }

	[SerializeField]
	private exSpriteFont coinText;

	/// <summary>
	/// Coins per second the counter rolls at.
	/// </summary>
	[SerializeField]
	private float coinRollSpeed = 1000f;

	private float shownCoins;
	private int targetCoins;

	public bool IsShowed { get; private set; }

	private void Awake()
	{
		Instance = this;
		Hide();
	}

	/// <summary>
	/// Opens the shop showing coins; a negative sum shows the player's total coins.
	/// </summary>
	public void Show(int coins)
	{
		gameObject.SetActiveRecursively(true);
		IsShowed = true;
		SetCoin(coins < 0 ? GameInfo.GetTotalCoin() : coins, false, false);
		FM_Item.MarkAllSeen();
		MarketVisualModel.Instance.UpdateBadges();
	}

	public void Hide()
	{
		IsShowed = false;
		MarketVisualModel.Instance.Showed = false;
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Sets the coin counter: at once, or rolling there when animate is set; playSound plays the
	/// purchase sound.
	/// </summary>
	public void SetCoin(int coins, bool animate, bool playSound)
	{
		targetCoins = coins;
		if (!animate)
		{
			shownCoins = coins;
		}
		UpdateText();
		if (playSound && UISourcesStorage.Instance != null)
		{
			SoundsPlayer.Instance.PlayFolder(UISourcesStorage.Instance.AudioSourceClick, SoundsManager.Instance.GetFolderIndex(BUY_SOUND), QueueType.NotEnqueueForce);
		}
	}

	private void Update()
	{
		if (shownCoins != targetCoins)
		{
			shownCoins = Mathf.MoveTowards(shownCoins, targetCoins, coinRollSpeed * Time.deltaTime);
			UpdateText();
		}
	}

	private void UpdateText()
	{
		if (coinText == null)
		{
			return;
		}
		coinText.text = Mathf.RoundToInt(shownCoins).ToString();
		MeshFilter filter = coinText.GetComponent<MeshFilter>();
		if (filter != null)
		{
			coinText.ForceUpdateMesh(filter.sharedMesh);
		}
	}
}
