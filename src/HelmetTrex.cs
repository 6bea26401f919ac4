/*
 * Helmet perk with only a description; it relies entirely on HelmetBase and sets no shared values.
 */
using UnityEngine;


public class HelmetTrex : HelmetBase
{
    [SerializeField]
    private string[] description;

    public override string[] GetDescription()
    {
        return description;
    }

	public override void Initialize( bool firstInit ) {
        base.Initialize( firstInit );
        if (firstInit) {

        }
	}
}
