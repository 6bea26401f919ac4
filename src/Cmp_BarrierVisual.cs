/*
 * A barrier visual that adds nothing to Cmp_VisualBase; Initialize only forwards to the base.
 */
using UnityEngine;

public class Cmp_BarrierVisual : Cmp_VisualBase
{
    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
    }
}
