/*
 * Counts the fall body's collisions for statistics and objectives during a limited window after
 * death starts. Setting StartDeath to true opens the window: it resets the timer, enables counting
 * and moves the body to the player layer. Update closes the window after 2.5 seconds by moving the
 * body to the Casper layer. OnCollisionEnter maps each known tag to a GameInfo counter, and most
 * tags also add one to an objective group. Initialize must have run before StartDeath is set,
 * because the setter uses m_playerFall.
 */
using UnityEngine;

public class Cmp_PlayerFallCollision : ComponentBase
{
    const float ACTIVE_TIME = 2.5f;

    private bool startDeath = false;
    private bool needObjectivesControl = false;

    private float time;

    PlayerFall m_playerFall;

    
    /// <summary>
    /// Setting false only clears the flag. Counting and the layer stay as they are until the window
    /// closes in Update.
    /// </summary>
    public bool StartDeath
    {
        get
        {
            return startDeath;
        }
        set
        {
            startDeath = value;

            if (value)
            {
                time = 0f;
                needObjectivesControl = true;
                m_playerFall.gameObject.layer = LayerMask.NameToLayer("_persey/Player");
            }
        }
    }

    public override void Initialize(bool firstInit)
    {
        m_playerFall = playObject.GetComponent<PlayerFall>();
    }

    void OnCollisionEnter(Collision other)
    {
        // Collisions outside the death window are ignored entirely.
        if (!needObjectivesControl)
            return;

        GameObject target = other.gameObject;

        if (target.CompareTag("Runner"))
        {
            GameInfo.GetInstance().RunnerCollision++;

            // задание(убить раннеров)
            ObjectiveController.Instance.ChangeProgressByGroup("RunnerHit", 1);
        }
        else if (target.CompareTag("Sheep"))
        {
            GameInfo.GetInstance().SheepCollision++;
            // задание(убить овец)
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        }
        else if (target.CompareTag("Barrier"))
        {
            GameInfo.GetInstance().BarrierCollision++;
            // задание(убить селянок)
            ObjectiveController.Instance.ChangeProgressByGroup("BarrierHit", 1);
        }
        else if (target.CompareTag("BullMan"))
        {
            GameInfo.GetInstance().BullmanCollision++;
            // задание(убить быкомана)
            ObjectiveController.Instance.ChangeProgressByGroup("BullmanHit", 1);
        }
        else if (target.CompareTag("Bull"))
        {
            // Bull hits are counted but advance no objective.
            GameInfo.GetInstance().BullCollision++;
        }
        else if (target.CompareTag("PowerLifter"))
        {
            // The PowerLifter, PowerLifterBag and PowerLifterStick tags all feed the same
            // PowerLifterHit group.
            GameInfo.GetInstance().PowerlifterCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1);
        }
        else if (target.CompareTag("PowerLifterBag"))
        {
            GameInfo.GetInstance().PowerlifterBagCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1);
        }
        else if (target.CompareTag("PowerLifterStick"))
        {
            GameInfo.GetInstance().PowerlifterStickCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1);
        }
        else if (target.CompareTag("SheepBag"))
        {
            // SheepBag, SheepRope, SheepFly and SheepFly_Ground all count toward SheepHit, as does
            // Sheep.
            GameInfo.GetInstance().SheepBagCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        }
        else if (target.CompareTag("Ropers"))
        {
            GameInfo.GetInstance().RopersCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("RoperHit", 1);
        }        
        else if (target.CompareTag("SheepRope"))
        {
            GameInfo.GetInstance().SheepRopeCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        }
        else if (target.CompareTag("SheepFly"))
        {
            GameInfo.GetInstance().SheepFlyCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        }
        else if (target.CompareTag("SheepFly_Ground"))
        {
            GameInfo.GetInstance().SheepFlyGroundCollision++;
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1);
        }
        else if (other.gameObject.CompareTag("HighScoreStatue"))
        {
            // Both statue tags add to the same StatueCollision counter and advance no objective.
            GameInfo.GetInstance().StatueCollision += 1;
        }
        else if (other.gameObject.CompareTag("StatueHead"))
        {
            GameInfo.GetInstance().StatueCollision += 1;
        }       
    }

    void Update()
    {
        if (startDeath)
        {
            // Falls back to fixedDeltaTime when deltaTime is zero, for example when paused with
            // timeScale 0, so the window still expires.
            time += Time.deltaTime == 0f ? Time.fixedDeltaTime : Time.deltaTime;
            if (time >= ACTIVE_TIME)
            {
                startDeath = false;
                needObjectivesControl = false;
                // Closing the window changes the layer and stops counting in the same step.
                m_playerFall.gameObject.layer = LayerMask.NameToLayer("Casper");
            }
        }
    }
}
