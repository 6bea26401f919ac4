using UnityEngine;

/// <summary>
/// A helmet on the market's costume page: a tap tries it on the manikin (PerseyManikin.SetHelmet)
/// and, if the player owns it, wears it from the next run on (OutfitManager.Wear).
/// </summary>
public class FM_OutfitItem : FM_Item
{
	[SerializeField]
	private OutfitItem outfit;

	[SerializeField]
	private PerseyManikin manikin;

	public override void Click()
	{
		manikin.SetHelmet(outfit);
		OutfitManager.Wear(outfit);
	}
}
