using UnityEngine;

/// <summary>
/// The run's HUD panel: coins of the run and meters run. A picked-up coin makes the coin counter
/// pulse. After the Hermes battle ShowUp brings the panel back in.
/// </summary>
public class InfoPanel : MonoBehaviour
{
	private const float PULSE_TIME = 0.3f;
	private const float PULSE_SCALE = 0.3f;
	/// <summary>The panel slides in from this far above its place.</summary>
	private const float SHOW_OFFSET_Y = 2f;

	private static InfoPanel instance;

	[SerializeField]
	private exSpriteFont coinText;
	[SerializeField]
	private exSpriteFont distanceText;

	private Interpolator interpolator;
	private Vector3 normalPos;
	private Vector2 coinTextScale = Vector2.one;
	private float pulseTime;

	/// <summary>
	/// The panel of the scene; a scene without one gets an empty panel, so the counting goes on.
	/// </summary>
	public static InfoPanel GetInstance()
	{
		if (instance == null)
		{
			instance = (InfoPanel)FindObjectOfType(typeof(InfoPanel));
			if (instance == null)
			{
				instance = new GameObject("InfoPanel").AddComponent<InfoPanel>();
			}
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
		normalPos = transform.localPosition;
		interpolator = GetComponent<Interpolator>();
		if (coinText != null)
		{
			coinTextScale = coinText.scale;
		}
	}

	/// <summary>
	/// Shows the run's coins; pulse makes the counter swell for a moment.
	/// </summary>
	public void SetCoin(int coin, bool pulse)
	{
		if (coinText != null)
		{
			coinText.text = coin.ToString();
		}
		if (pulse)
		{
			pulseTime = PULSE_TIME;
		}
	}

	/// <summary>
	/// Shows the meters run, e.g. "120M".
	/// </summary>
	public void SetDistance(int meters)
	{
		if (distanceText != null)
		{
			distanceText.text = meters + "M";
		}
	}

	/// <summary>
	/// Turns the panel's sprites and texts on and slides it down into place.
	/// </summary>
	public void ShowUp()
	{
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = true;
		}

		if (interpolator != null)
		{
			interpolator.SetFrom(normalPos + new Vector3(0f, SHOW_OFFSET_Y, 0f));
			interpolator.SetTo(normalPos);
			interpolator.SetState(InterpolationState.ShowUp);
			interpolator.Play();
		}
		else
		{
			transform.localPosition = normalPos;
		}
	}

	void Update()
	{
		if (pulseTime <= 0f || coinText == null)
		{
			return;
		}
		pulseTime = Mathf.Max(0f, pulseTime - Time.deltaTime);
		// Swells at once and shrinks back over PULSE_TIME.
		coinText.scale = coinTextScale * (1f + PULSE_SCALE * pulseTime / PULSE_TIME);
	}
}
