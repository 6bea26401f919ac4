/*
 * Sorts each collision of the bull rider by the other object's tag. Touching ground ends the ride
 * through ChangeToPlayer. Every other listed tag bumps its own collision counter in GameInfo, and
 * most also advance an objective group. Tags that are not listed are ignored.
 */
using UnityEngine;

public class PlayerBullRiderCollision : ComponentBase
{
    private PlayerBullRider m_playerBullRider;

    #region Unity methods

    public override void Initialize(bool firstInit)
    {
        // Fetched on every initialization, so a reused object points at its current rider.
        m_playerBullRider = playObject.GetComponent<PlayerBullRider>();
    }

    private void OnCollisionEnter(Collision other)
    {
        GameObject go = other.gameObject;
        // The branches form one else-if chain, so only the first matching tag acts.
        if (other.gameObject.CompareTag("Ground"))
        {
            // Any Ground contact ends the ride, whatever the ground object is.
            PlayerBullRider_Ground(go);
        }
        else if (other.gameObject.CompareTag("Runner"))
        {
            GameInfo.GetInstance().RunnerCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("RunnerHit");
        }
        else if (other.gameObject.CompareTag("BigBarrier"))
        {
            // BigBarrier, Bull and both statue tags only add to counters; they change no objective
            // group.
            GameInfo.GetInstance().BigBarrierCollision++;
        }
        else if (other.gameObject.CompareTag("Sheep"))
        {
            GameInfo.GetInstance().SheepCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit");
        }
        else if (other.gameObject.CompareTag("Barrier"))
        {
            GameInfo.GetInstance().BarrierCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("BarrierHit");
        }
        else if (other.gameObject.CompareTag("BullMan"))
        {
            GameInfo.GetInstance().BullmanCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("BullmanHit");
        }
        else if (other.gameObject.CompareTag("Bull"))
        {
            GameInfo.GetInstance().BullCollision++;
        }
        else if (other.gameObject.CompareTag("PowerLifter"))
        {
            // PowerLifter, PowerLifterBag and PowerLifterStick keep separate counters but all feed
            // the single PowerLifterHit group.
            GameInfo.GetInstance().PowerlifterCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit");
        }
        else if (other.gameObject.CompareTag("PowerLifterBag"))
        {
            GameInfo.GetInstance().PowerlifterBagCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit");
        }
        else if (other.gameObject.CompareTag("PowerLifterStick"))
        {
            GameInfo.GetInstance().PowerlifterStickCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit");
        }
        else if (other.gameObject.CompareTag("SheepBag"))
        {
            // SheepBag, like Sheep, SheepRope, SheepFly and SheepFly_Ground, adds to the SheepHit
            // group while keeping its own counter.
            GameInfo.GetInstance().SheepBagCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit");
        }
        else if (other.gameObject.CompareTag("Ropers"))
        {
            GameInfo.GetInstance().RopersCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("RoperHit");
        }
        else if (other.gameObject.CompareTag("SheepRope"))
        {
            GameInfo.GetInstance().SheepRopeCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit");
        }
        else if (other.gameObject.CompareTag("SheepFly"))
        {
            GameInfo.GetInstance().SheepFlyCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit");
        }
        else if (other.gameObject.CompareTag("SheepFly_Ground"))
        {
            GameInfo.GetInstance().SheepFlyGroundCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit");
        }
        else if (other.gameObject.CompareTag("HighScoreStatue"))
        {
            // HighScoreStatue and StatueHead share one counter, so a hit on either adds one.
            GameInfo.GetInstance().StatueCollision += 1;
        }
        else if (other.gameObject.CompareTag("StatueHead"))
        {
            GameInfo.GetInstance().StatueCollision += 1;
        }
    }
    #endregion Unity methods

    #region State Methods

    private void PlayerBullRider_Ground(GameObject obj)
    {
        // Hands off to the rider, which swaps in the player object and a fallen bull.
        m_playerBullRider.ChangeToPlayer();
    }

    #endregion State Methods

    #region Private and protected methods

    #endregion Private and protected methods
}
