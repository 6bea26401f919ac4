using UnityEngine;

/// <summary>
/// The shop panel with the player's coin counter. Show opens it (activating its object) and shows
/// a coin sum; Hide closes it. Opening the shop counts its items as seen, so the new-items badges go
/// down. While it is open, its rows and its close button take taps above the menu's buttons.
/// </summary>
public class MarketPlace : MonoBehaviour
{
	private const int BUTTONS_LEVEL = 3;

	public static MarketPlace Instance { get; private set; }

	[SerializeField]
	private exSpriteFont coinText;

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
		foreach (BoxButton button in GetComponentsInChildren<BoxButton>())
		{
			BoxButtonListener.GetInstance().AddButton(button, BUTTONS_LEVEL);
		}
	}

	public void Hide()
	{
		IsShowed = false;
		MarketVisualModel.Instance.Showed = false;
		// Awake hides the shop before a scene's button listener may be up.
		if (BoxButtonListener.GetInstance() != null)
		{
			foreach (BoxButton button in GetComponentsInChildren<BoxButton>())
			{
				BoxButtonListener.GetInstance().RemoveButton(button);
			}
		}
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Shows a coin sum on the counter (the callers pass false for both flags).
	/// </summary>
	public void SetCoin(int coins, bool animate, bool playSound)
	{
		if (coinText == null)
		{
			return;
		}
		coinText.text = coins.ToString();
		coinText.ForceUpdateMesh(coinText.GetComponent<MeshFilter>().sharedMesh);
	}
}
