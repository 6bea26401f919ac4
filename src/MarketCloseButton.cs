/// <summary>
/// The market's close button: a tap closes the shop, and the menu under it takes taps again.
/// </summary>
public class MarketCloseButton : BoxButton
{
	public override void Down()
	{
	}

	public override void Click()
	{
		MarketPlace.Instance.Hide();
	}

	public override void Out()
	{
	}
}
