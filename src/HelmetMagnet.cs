/*
 * Helmet perk that, while activated, sets the shared magnet helmet flag each frame. Only
 * destruction clears the flag, because Deactivate here only clears the activation flag through the
 * base.
 */
using UnityEngine;


public class HelmetMagnet : HelmetBase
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
        PropertiesResolverMagnet.ValueUseHelmet = false;
    }

    public void Update()
    {
        if (this.isHelmetActivated)
        {
            PropertiesResolverMagnet.ValueUseHelmet = true;
        }
    }
}
