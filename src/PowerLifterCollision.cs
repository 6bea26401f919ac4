/*
 * Kills its PowerLifter on any collision except with Ground-tagged objects. Repeated hits are
 * absorbed by the died check in Die.
 */
using UnityEngine;

/*
 * PowerLifter collision
 */
public class PowerLifterCollision : ComponentBase {
    private PowerLifter m_powerLifter;

    public override void Initialize(bool firstInit) {
        if (firstInit)
            m_powerLifter = playObject as PowerLifter;
    }

    void OnCollisionEnter(Collision other) {
        if (!other.gameObject.CompareTag("Ground"))
            m_powerLifter.Die();
    }
}
