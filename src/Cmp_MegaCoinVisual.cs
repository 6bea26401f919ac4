/*
 * Visual for the mega coin that adds nothing to Cmp_VisualBase's live and dead layer handling.
 */
using UnityEngine;

public class Cmp_MegaCoinVisual : Cmp_VisualBase {

    public override void Initialize( bool firstInit ) {
        base.Initialize( firstInit );
    }
}
