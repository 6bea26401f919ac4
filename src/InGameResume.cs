/*
 * The button that ends a pause. InGamePauseMenu shows and hides it, and it starts hidden from
 * Awake. Its click hands control back to InGamePauseMenu.Hide, which hides this button in turn.
 */
using UnityEngine;

/// <summary>
/// The resume button of the pause menu. Its interpolator's curve is the one the result screen
/// buttons copy for their slide-in.
/// </summary>
public class InGameResume : BoxButton
{
	private static InGameResume instance;

	private Interpolator inter;

	public static InGameResume GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		inter = GetComponent<Interpolator>();
		// Starts invisible and out of the listener until the pause menu shows it.
		Hide();
	}

	public AnimationCurve Curve
	{
		get
		{
			return inter != null ? inter.Curve : null;
		}
	}

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 2);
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
		// Down grew the button to 1.1, so the scale goes back to 1 before the menu hides it.
		Out();
		if (InGamePauseMenu.GetInstance() != null)
		{
			InGamePauseMenu.GetInstance().Hide();
		}
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}
}
