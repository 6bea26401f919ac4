using UnityEngine;

/// <summary>
/// A winged sheep carrying the result screen's tooltip. While it has control of the tooltip it
/// keeps it hovering up and down around where it took it; the tooltip takes control away while it
/// slides.
/// </summary>
public class SheepWingsTooltip : MonoBehaviour
{
	[SerializeField]
	private float hoverHeight = 0.1f;
	/// <summary>Hovers per second.</summary>
	[SerializeField]
	private float hoverSpeed = 0.5f;

	private bool needTooltipControl;
	private Vector3 basePos;
	private float time;

	public bool NeedTooltipControl
	{
		get { return needTooltipControl; }
		set
		{
			if (value && !needTooltipControl && RSTooltip.Instance != null)
			{
				basePos = RSTooltip.Instance.transform.localPosition;
				time = 0f;
			}
			needTooltipControl = value;
		}
	}

	void Update()
	{
		if (!needTooltipControl || RSTooltip.Instance == null)
		{
			return;
		}
		time += Time.deltaTime;
		RSTooltip.Instance.transform.localPosition =
			basePos + new Vector3(0f, hoverHeight * Mathf.Sin(time * hoverSpeed * 2f * Mathf.PI), 0f);
	}
}
