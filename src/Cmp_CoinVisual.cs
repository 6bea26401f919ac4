/// <summary>
/// Adds nothing to Cmp_VisualBase; Initialize only calls the base.
/// </summary>
public class Cmp_CoinVisual : Cmp_VisualBase
{
	public override void Initialize( bool firstInit )
	{
		base.Initialize( firstInit );
	}
}
