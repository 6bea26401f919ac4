/*
 * Kills the bull man on its first collision with anything not tagged Ground, while it is still
 * alive.
 */
using UnityEngine;

public class BullManCollision : ComponentBase 
{
    BullMan bullMan;

    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            bullMan = playObject as BullMan ;
        }    
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!bullMan.IsDead() && !collision.gameObject.CompareTag("Ground"))
        {
            bullMan.Die();
        }
    }
}
