/*
 * Helmet perk that, while activated, sets the helmet part of the magnet, shield and time bonus
 * view chances to ADDITIONAL_PERCENT (10) on every physics step. Deactivate and destruction both
 * zero all three fields. Because the values are written again on each FixedUpdate, reactivation
 * restores them without any extra call.
 */
using UnityEngine;


public class HelmetIrish : HelmetBase
{
    private const int ADDITIONAL_PERCENT = 10;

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

    void FixedUpdate()
    {
        if ( this.isHelmetActivated )
        {
            PropertiesResolverMagnet.ValueViewChanceHelmet = ADDITIONAL_PERCENT;
            PropertiesResolverShield.ValueViewChanceHelmet = ADDITIONAL_PERCENT;
            PropertiesResolverTime.ValueViewChanceHelmet = ADDITIONAL_PERCENT;
        }
    }

    void OnDestroy()
    {
        PropertiesResolverMagnet.ValueViewChanceHelmet = 0;
        PropertiesResolverShield.ValueViewChanceHelmet = 0;
        PropertiesResolverTime.ValueViewChanceHelmet = 0;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        PropertiesResolverMagnet.ValueViewChanceHelmet = 0;
        PropertiesResolverShield.ValueViewChanceHelmet = 0;
        PropertiesResolverTime.ValueViewChanceHelmet = 0;
    }
}
