/*
 * Routes physics contacts of a barrier part to its Barrier. Ground contacts and hits on an already
 * dead barrier are ignored, a player hit marks collisionWithPlayer and kills it, and any other hit
 * only knocks it.
 */
using UnityEngine;

public class BarrierCollision : ComponentBase
{
    Barrier barrier;
    GameInfo gameInfo;
    
    public override void Initialize(bool firstInit)
    {
        if (firstInit)
        {
            barrier = playObject as Barrier;
            gameInfo = GameInfo.GetInstance();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        GameObject other = collision.gameObject;
        if (barrier.IsDead() || other.CompareTag("Ground"))
        {
            return;
        }

        if (other == gameInfo.Player.gameObject)
        {
            barrier.collisionWithPlayer = true;
            barrier.Die();
        }
        else
        {
            barrier.FirstCollision();
        }
    }
}
