/*
 * Helmet perk that, while activated, sets the shared levitation power to 0.25 every frame, and
 * destruction resets it to 0. HelmetGoldenWing and HelmetPropeller write the same field, so the
 * last writer in a frame wins.
 */
using UnityEngine;


public class HelmetHermes : HelmetBase
{
    [SerializeField]
    private string[] description;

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
        PropertiesResolverLevitation.ValuePowerHelmet = 0f;
    }

    public void Update()
    {
        if (this.isHelmetActivated)
        {
            PropertiesResolverLevitation.ValuePowerHelmet = 0.25f;
        }
    }
}
