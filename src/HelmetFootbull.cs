/*
 * Helmet perk that writes persent divided by 100 (0.1 by default) into the shared bull distance
 * scale. It does this in Awake and then every frame while enabled, without checking the activation
 * flag. Destruction sets the value to 0, and its own Awake disables the component as the base one
 * does.
 */
using UnityEngine;


public class HelmetFootbull : HelmetBase
{
    [SerializeField]
    private string[] description;

    [SerializeField]
    private int persent = 10;

    public override string[] GetDescription()
    {
        return description;
    }

	public override void Initialize( bool firstInit ) {
        base.Initialize( firstInit );
        if (firstInit) {

        }
	}

    void Awake()
    {
        this.enabled = false;
        PropertiesResolverBull.ValueDistanceScaleHelmet = this.persent / 100f;
    }
    
    void Update()
    {
        PropertiesResolverBull.ValueDistanceScaleHelmet = this.persent / 100f;
    }

    void OnDestroy()
    {
        PropertiesResolverBull.ValueDistanceScaleHelmet = 0;
    }
}
