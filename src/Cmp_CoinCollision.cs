/*
 * Collects the coin on any collision, without checking what it hit.
 */
using UnityEngine;

public class Cmp_CoinCollision : ComponentBase
{
    Coin coin;

    public override void Initialize(bool firstInit)
    {
        if(firstInit)
        {
            coin = playObject as Coin;
        }
    }

    void OnCollisionEnter( Collision collision )
    {
        coin.OnCollected();
    }
}
