using UnityEngine;

/// <summary>
/// The sounds toggle of the pause menu and the result screen; the normal sprite means sounds on, the
/// pushed sprite sounds off.
/// </summary>
public class InGameSound : BoxButton
{
	private const string PUSHED = "sound_pushed";
	private const string NORMAL = "sound";

	private static InGameSound instance;

	private exSprite sprite;

	public static InGameSound GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		sprite = GetComponent<exSprite>();
		Hide();
	}

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 2);
		foreach (exSprite child in GetComponentsInChildren<exSprite>())
		{
			child.enabled = true;
		}
		UpdateSprite();
	}

	public void Hide()
	{
		BoxButtonListener listener = BoxButtonListener.GetInstance();
		if (listener != null)
		{
			listener.RemoveButton(this);
		}
		foreach (exSprite child in GetComponentsInChildren<exSprite>())
		{
			child.enabled = false;
		}
	}

	public override void Down()
	{
		transform.localScale = Vector3.one * 1.1f;
	}

	public override void Click()
	{
		Out();
		SoundsPlayer.Instance.SoundsOn = !SoundsPlayer.Instance.SoundsOn;
		UpdateSprite();
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Picks the sprite from the saved state.
	/// </summary>
	private void UpdateSprite()
	{
		if (sprite == null || sprite.atlas == null)
		{
			return;
		}
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(SoundsPlayer.Instance.SoundsOn ? NORMAL : PUSHED), false);
	}
}
