/*
 * Drives the powerlifter's sprite animation and the depth of its parts. It registers as a listener
 * once, but every Initialize restacks the stick and both bags just below the lifter's z and then
 * returns to the stay animation.
 */
using UnityEngine;

public class Cmp_PowerLifterVisual : Cmp_VisualBase, IPowerLifter {
    const string ANIM_STAY = "anim_stay";
    const string ANIM_DIE = "anim_fall";

    exSpriteAnimation anim;
    PowerLifter powerLifter;

    Transform leftBag;
    Transform rightBag;
    Transform stick;

    void SetZOrder(Transform t, float z) {
        Vector3 pos = t.position;
        pos.z = z;
        t.position = pos;
    }

    void SetZForAttributes() {
        float currentZ = transform.position.z;

        SetZOrder(powerLifter.Stick.selfVisual.transform,       currentZ - 0.001f);
        // The -= also lowers currentZ, so with the lifter at z 5 the stick gets 4.999 and both
        // bags get 4.998.
        SetZOrder(powerLifter.LeftBag.selfVisual.transform,     currentZ -= 0.002f);
        SetZOrder(powerLifter.RightBag.selfVisual.transform,    currentZ);
        
    }

    public override void Initialize(bool firstInit) {
        base.Initialize(firstInit);
        if (firstInit) {
            powerLifter = playObject as PowerLifter;
            powerLifter.AddListener(this);
            anim = GetComponent<exSpriteAnimation>();
        }

        SetZForAttributes();
        Stay();
    }

    public void Die() {
        anim.Play(ANIM_DIE);
    }

    public void Stay() {
        anim.Play(ANIM_STAY);
    }
}
