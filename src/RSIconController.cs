using UnityEngine;

/// <summary>
/// A mission icon of the result screen: the icon with its difficulty stars (an IconController) and a
/// mark when the mission is complete.
/// </summary>
public class RSIconController : MonoBehaviour
{
	[SerializeField]
	private IconController icon;
	[SerializeField]
	private exSprite compleatedMark;

	private bool enabledIcon;
	private bool compleated;

	public bool Compleated
	{
		get { return compleated; }
		set
		{
			compleated = value;
			if (compleatedMark != null)
			{
				compleatedMark.enabled = enabledIcon && compleated;
			}
		}
	}

	public void EnableIcon()
	{
		enabledIcon = true;
		SetVisible(true);
		if (compleatedMark != null)
		{
			compleatedMark.enabled = compleated;
		}
	}

	public void DisableIcon()
	{
		enabledIcon = false;
		SetVisible(false);
	}

	public void SetIcon(IconType type)
	{
		icon.SetIcon(type);
	}

	public void SetStarsByDifficult(int difficult)
	{
		icon.SetStarsByDifficult(difficult);
	}

	private void SetVisible(bool visible)
	{
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = visible;
		}
	}
}
