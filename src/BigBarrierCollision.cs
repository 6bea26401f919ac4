/*
 * Sits on a part of a big barrier. Touching ground connects its optional hinge to the ground's
 * body, and any other contact kills the barrier; Initialize detaches the hinge again for reuse.
 */
using UnityEngine;

public class BIgBarrierCollision : ComponentBase
{
    [SerializeField]
    private BigBarrier bigBarrier;
    [SerializeField]
    private HingeJoint joint;

    public override void Initialize(bool firstInit = false)
    {
        if (joint != null)
        {
            joint.connectedBody = null;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            if (joint != null)
            {
                joint.connectedBody = collision.rigidbody;
            }
        }
        else bigBarrier.Die();
    }
}
