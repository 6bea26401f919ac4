/*
 * Helmet perk that, while activated, sets the shared coin per-combo multiplier to 2 every frame.
 * There is no Deactivate override, so only destroying the component resets the multiplier to 1.
 */
using UnityEngine;


public class HelmetCoin : HelmetBase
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

    void OnDestroy()
    {
        PropertiesResolverCoins.ValuePerComboMultiplier = 1;
    }

    public void Update() {
        if (this.isHelmetActivated) {
            PropertiesResolverCoins.ValuePerComboMultiplier = 2;
        }
    }
}
