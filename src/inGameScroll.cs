using UnityEngine;

/// <summary>
/// A scroll of the result screen's tooltip showing one mission slot: its text, its progress and a
/// mark when it is complete. It unrolls by sliding in with its interpolator, whose end RSTooltip
/// hears.
/// </summary>
public class inGameScroll : MonoBehaviour
{
	/// <summary>The scroll slides in from this far below its place.</summary>
	private const float SHOW_OFFSET_Y = -1f;

	[SerializeField]
	private exSpriteFont missionText;
	[SerializeField]
	private exSprite compleatedMark;

	private Interpolator interpolator;
	private Vector3 normalPos;
	private bool compleated;

	void Awake()
	{
		interpolator = GetComponent<Interpolator>();
		normalPos = transform.localPosition;
	}

	/// <summary>
	/// Takes the mission in this slot of ObjectiveController: "text (progress/target)".
	/// </summary>
	public void SetMission(int slot)
	{
		Objective objective = null;
		if (ObjectiveController.Instance != null && slot >= 0 && slot < ObjectiveController.Instance.Slots.Length)
		{
			objective = ObjectiveController.Instance.Slots[slot];
		}

		compleated = objective != null && objective.Comleated;
		if (missionText != null)
		{
			missionText.text = objective == null ? string.Empty
				: objective.Description + " (" + (int)objective.Progress + "/" + (int)objective.NeedProgress + ")";
		}
	}

	/// <summary>
	/// Turns the scroll on and slides it in. The argument is not used.
	/// </summary>
	public void Show(bool animate)
	{
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = true;
		}
		if (compleatedMark != null)
		{
			compleatedMark.enabled = compleated;
		}

		if (interpolator != null)
		{
			if (RSTooltip.Instance != null)
			{
				interpolator.SetListener(RSTooltip.Instance);
			}
			interpolator.SetFrom(normalPos + new Vector3(0f, SHOW_OFFSET_Y, 0f));
			interpolator.SetTo(normalPos);
			interpolator.SetState(InterpolationState.ShowUp);
			interpolator.Play();
		}
	}

	/// <summary>
	/// Turns the scroll off at once.
	/// </summary>
	public void Hide()
	{
		if (interpolator != null)
		{
			interpolator.Stop();
		}
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = false;
		}
	}
}
