/*
 * Helmet perk that, while activated, writes its serialized defence amount (1 by default) into the
 * shared Hermes resolver every frame. Destruction resets the value to 0. Deactivation stops the
 * writes but leaves the last value in place.
 */
using UnityEngine;

public class HelmetPerseyDeffence : HelmetBase
{
    [SerializeField]
    private string[] description;

    [SerializeField]
    private int deffence = 1;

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

    void OnDestroy()
    {
        PropertiesResolverHermes.ValuePerseyDeffenceHelmet = 0;
    }

    public void Update()
    {
        if (this.isHelmetActivated)
        {
            PropertiesResolverHermes.ValuePerseyDeffenceHelmet = this.deffence;
        }
    }
}
