/*
 * Helmet perk that sets the shared levitation power to 0.96 every frame while enabled, regardless
 * of the activation flag. Destruction sets it back to 0. HelmetHermes and HelmetPropeller write
 * the same field.
 */
using UnityEngine;


public class HelmetGoldenWing : HelmetBase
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
        PropertiesResolverLevitation.ValuePowerHelmet = 0f;
    }

    public void Update() {
       
        PropertiesResolverLevitation.ValuePowerHelmet = 0.96f;
    }
}
