/*
 * Reports any collision with an object not tagged Ground to the roper's group, passing the roper
 * itself as the thing that was hit.
 */
using UnityEngine;

public class RoperCollision : ComponentBase
{
    private Roper m_roper;
    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            m_roper = playObject as Roper;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (!other.gameObject.CompareTag("Ground"))
        {
            // Ropers.Hit ignores every call after the first cut.
            m_roper.GetRopers().Hit(m_roper);
        }
    }
}
