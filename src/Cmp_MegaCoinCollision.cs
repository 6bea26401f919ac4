/*
 * Forwards every physics collision on this object to the owning MegaCoin, which is cached on first
 * initialization.
 */
using UnityEngine;


public class Cmp_MegaCoinCollision : ComponentBase {

    private MegaCoin coin;
	
    public override void Initialize( bool firstInit ) {
        if (firstInit) {
            this.coin = (this.playObject as MegaCoin);
        }
    }

    void OnCollisionEnter( Collision collision ) {
        coin.OnCollected();
    }
}
