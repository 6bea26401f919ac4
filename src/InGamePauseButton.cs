using UnityEngine;

/// <summary>
/// The pause button of the run: shown while playing, it opens the pause menu. The revival offer
/// and the result screen hide it.
/// </summary>
public class InGamePauseButton : BoxButton
{
	private static InGamePauseButton instance;

	public static InGamePauseButton GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Show();
	}

	public void Show()
	{
		BoxButtonListener listener = BoxButtonListener.GetInstance();
		if (listener != null)
		{
			listener.AddButton(this, 1);
		}
		foreach (exSprite sprite in GetComponentsInChildren<exSprite>())
		{
			sprite.enabled = true;
		}
	}

	public void Hide()
	{
		BoxButtonListener listener = BoxButtonListener.GetInstance();
		if (listener != null)
		{
			listener.RemoveButton(this);
		}
		foreach (exSprite sprite in GetComponentsInChildren<exSprite>())
		{
			sprite.enabled = false;
		}
	}

	public override void Down()
	{
		transform.localScale = Vector3.one * 1.1f;
	}

	public override void Click()
	{
		Out();
		if (InGamePauseMenu.GetInstance() != null)
		{
			InGamePauseMenu.GetInstance().Show();
		}
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}
}
