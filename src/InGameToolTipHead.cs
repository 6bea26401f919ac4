using UnityEngine;

/// <summary>
/// The header of the result screen's tooltip: a plate with a title ("MISSIONS").
/// </summary>
public class InGameToolTipHead : MonoBehaviour
{
	[SerializeField]
	private exSpriteFont title;

	void Awake()
	{
		if (title == null)
		{
			title = GetComponentInChildren<exSpriteFont>();
		}
	}

	public string Text
	{
		get { return title != null ? title.text : string.Empty; }
		set
		{
			if (title != null)
			{
				title.text = value;
			}
		}
	}

	public void Show()
	{
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = true;
		}
	}

	public void Hide()
	{
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = false;
		}
	}
}
