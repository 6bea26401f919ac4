/*
 * Spawns one dust splash, at the object's position plus offset and at the configured scale, when
 * the object touches "Ground" while flagged as off the ground. The onGround flag debounces:
 * staying on the ground never repeats the splash, and leaving the ground re-arms it. Lock freezes
 * the flag so neither happens, and Initialize restores both flags from the serialized defaults.
 */
using UnityEngine;

public class Cmp_SplashEffect : ComponentBase {

    [SerializeField]
    private float scale;
    [SerializeField]
    private Vector3 offset = Vector3.zero;
    
    [SerializeField]
    private bool defaultOnGround = true;
    [SerializeField]
    private bool defaultLocked = false;

    private bool onGround;
    private bool locked;

    public void SetOnGround( bool onGround ) {
        this.onGround = onGround;
    }

    public void Lock() {
        this.locked = true;
    }

    public void UnLock() {
        this.locked = false;
    }

    public override void Initialize( bool firstInit ) {
        this.onGround = this.defaultOnGround;
        this.locked = this.defaultLocked;
    }

    private void OnCollisionStay( Collision other ) {
        if (!locked && !this.onGround && other.gameObject.CompareTag("Ground") ) {
            this.onGround = true;
            EffectManager.Instance.SpawDustSplash(this.transform.position + this.offset, this.scale, null, true);
        }
    }

    private void OnCollisionExit( Collision other ) {
        if (!locked &&  this.onGround && other.gameObject.CompareTag("Ground")) {
            this.onGround = false;
        }
    }
}
