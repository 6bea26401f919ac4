/*
 * Helmet perk that, while activated, writes its chance coefficient (2 by default) into the shared
 * PropertiesResolverHermes value on every physics step. Deactivate and destruction both put the
 * value back to 1. The next FixedUpdate after reactivation sets it again, so no extra call is
 * needed.
 */
using UnityEngine;


public class HelmetAntique : HelmetBase
{
    [SerializeField]
    private string[] description;

    [SerializeField]
    private float helmetsChanceCoef = 2f;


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
        
    void FixedUpdate()
    {
        if (isHelmetActivated)
        {

            PropertiesResolverHermes.ValueHelmetsChanceCoefHelmet = helmetsChanceCoef;
        }
    }

    void OnDestroy()
    {

        PropertiesResolverHermes.ValueHelmetsChanceCoefHelmet = 1f;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        PropertiesResolverHermes.ValueHelmetsChanceCoefHelmet = 1f;

    }
}
