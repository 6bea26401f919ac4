/*
 * Trigger on a bonus's child that calls OnCollected on its parent Bonus when an object tagged as
 * the player or one of the two riders enters, unless the bonus disallows collecting. Parent is
 * assigned by Bonus.Initialize.
 */
using UnityEngine;

public class Cmp_BonusCollision : ComponentBase
{
    public Bonus Parent { get; set; }

    public override void Initialize(bool firstInit)
    {

    }

    void OnTriggerEnter(Collider other)
    {
        GameObject otherGo = other.gameObject;
        if (!Parent.CanCollect)
        {
            return;
        }
        if (otherGo.CompareTag("Player") || otherGo.CompareTag("PlayerSheepRider") || otherGo.CompareTag("PlayerBullRider"))
        {
            Parent.OnCollected();
        }
    }
}
