using UnityEngine;

/// <summary>
/// A menu button that opens a web page; it takes clicks while the menu shows it.
/// </summary>
public class LinkButton : BoxButton
{
	[SerializeField]
	private string url;

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
	}

	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
	}

	public override void Down()
	{
	}

	public override void Click()
	{
		Application.OpenURL(url);
	}

	public override void Out()
	{
	}
}
