using UnityEngine;

/// <summary>
/// The "not enough coins" message: Show tells how many coins are missing, and the next tap closes
/// it.
/// </summary>
public class MarketDialog : MonoBehaviour
{
	public static MarketDialog Instance { get; private set; }

	[SerializeField]
	private exSpriteFont text;

	private bool showed;

	private void Awake()
	{
		Instance = this;
		SetVisible(false);
	}

	public void Show(int coinsNeeded)
	{
		if (text != null)
		{
			text.text = "You need " + coinsNeeded + " more coins";
			MeshFilter filter = text.GetComponent<MeshFilter>();
			if (filter != null)
			{
				text.ForceUpdateMesh(filter.sharedMesh);
			}
		}
		SetVisible(true);
	}

	private void Update()
	{
		// A new press closes it; the release of the click that opened it does not.
		if (showed && Input.GetMouseButtonDown(0))
		{
			SetVisible(false);
		}
	}

	private void SetVisible(bool visible)
	{
		showed = visible;
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = visible;
		}
	}
}
