/*
 * Helmet perk that sets the shared start-market discount percent to its serialized value, first in
 * Awake and then every frame while enabled. Destruction sets the discount to 0. Awake also
 * disables the component, so enabling is left to HelmetBase's mode matching.
 */
using UnityEngine;


public class HelmetPirate : HelmetBase
{
    [SerializeField]
    private string[] description;

    [SerializeField]
    private int discountPercent;

    public override string[] GetDescription()
    {
        return description;
    }

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        if (firstInit)
        {

        }
    }

    public void Awake()
    {
        this.enabled = false;
        PropertiesResolverStartMarket.ValueDiscountPercent = discountPercent;
    }

    void OnDestroy()
    {
        PropertiesResolverStartMarket.ValueDiscountPercent = 0;
    }

    public void Update()
    {
        PropertiesResolverStartMarket.ValueDiscountPercent = discountPercent;
    }
}
