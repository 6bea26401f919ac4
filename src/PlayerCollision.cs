/*
 * Turns the player's physics contacts into game outcomes. OnCollisionEnter takes the lowest
 * contact point, bumps a per-tag counter in GameInfo and dispatches on the other object's tag, so
 * unlisted tags do nothing. Most handlers choose between a bounce and a hit. A bounce goes through
 * Player.Jump with one of the speed constants and adds a combo point and objective progress. A hit
 * goes through Player.DieOf, where invulnerability, extra lives or the cape can still absorb it.
 * Handlers usually end with Player.CollisionWith so the player's listeners hear of the contact.
 */
using UnityEngine;
using ObjectivesForGames;

public class PlayerCollision : ComponentBase
{
    #region Переменные


    /// <summary>
    /// Upward speeds passed to Player.Jump: the default bounce, the bounce off a lifter's bag, and
    /// the bounce off a grounded flying sheep.
    /// </summary>
    public const float JUMP_SPEED = 20f;
    public const float JUMP_SPEED_SHEEP_BAG = 25f;
    public const float JUMP_SPEED_SHEEP_ROPE = 28f;


    private Player m_player;
    private PlayerSounds m_playerSounds;


    #endregion

    #region События

    /// <summary>
    /// Caches the Player and PlayerSounds from the owning play object on every initialization; the
    /// handlers below assume both were found.
    /// </summary>
    public override void Initialize(bool firstInit)
    {
        m_player = playObject.GetComponent<Player>();
        m_playerSounds = playObject.GetComponent<PlayerSounds>();
    }

    void OnCollisionStay(Collision other)
    {
    }

    void OnCollisionExit(Collision other)
    {
    }

    void OnCollisionEnter(Collision other)
    {
        var go = other.gameObject;

        // Keeps the contact with the smallest y, which Runner and the two IsUpSide checks use to
        // tell a landing from a side hit. Example: contacts at y 1.2 and 0.8 give 0.8.
        Vector3 point = other.contacts[0].point;
        for (int i = 1; i < other.contacts.Length; ++i)
        {
            if (other.contacts[i].point.y < point.y)
            {
                point = other.contacts[i].point;
            }
        }

        switch (go.tag)
        {
            case "Ground":
                Player_Ground(go);
                break;
            case "Sheep":
                GameInfo.GetInstance().SheepCollision++;
                Player_Sheep(go);
                break;
            case "Barrier":
                GameInfo.GetInstance().BarrierCollision++;
                Player_Barrier(go);
                break;
            case "Runner":
                GameInfo.GetInstance().RunnerCollision++;
                Player_Runner(go, point);
                break;
            case "BullMan":
                GameInfo.GetInstance().BullmanCollision++;
                Player_BullMan(go, point);
                break;
            case "Bull":
                GameInfo.GetInstance().BullCollision++;
                Player_Bull(go);
                break;
            case "PowerLifter":
                GameInfo.GetInstance().PowerlifterCollision++;
                Player_PowerLifter(go);
                break;
            case "PowerLifterBag":
                GameInfo.GetInstance().PowerlifterBagCollision++;
                Player_PowerLifterBag(go, point);
                break;
            case "PowerLifterStick":
                GameInfo.GetInstance().PowerlifterStickCollision++;
                Player_PowerLifterStick(go);
                break;
            case "SheepBag":
                GameInfo.GetInstance().SheepBagCollision++;
                Player_SheepBag(go);
                break;
            case "Ropers":
                GameInfo.GetInstance().RopersCollision++;
                Player_Ropers(go);
                break;
            case "SheepRope":
                GameInfo.GetInstance().SheepRopeCollision++;
                Player_SheepRope(go);
                break;
            case "SheepFly":
                GameInfo.GetInstance().SheepFlyCollision++;
                Player_SheepFly(go);
                break;
            case "SheepFly_Ground":
                GameInfo.GetInstance().SheepFlyGroundCollision++;
                Player_SheepFlyGround(go);
                break;
            case "HighScoreStatue":
                GameInfo.GetInstance().StatueCollision++;
                Player_Statue(go);
                break;
            case "StatueHead":
                // Shares the statue counter with HighScoreStatue.
                GameInfo.GetInstance().StatueCollision++;
                Player_StatueHead(go);
                break;


            case "BigBarrier":
                GameInfo.GetInstance().BigBarrierCollision++;
                Player_BigBarrier(go);
                break;
        }
    }

    /// <summary>
    /// The killer passed on is the BigBarrier component on the parent of the touched object.
    /// </summary>
    void Player_BigBarrier(GameObject obj)
    {
        m_player.DieOf(obj.transform.parent.GetComponent<BigBarrier>());
    }

    /// <summary>
    /// Вызывается при столкновении с группой объектов - земля(<seealso cref="ComponentGround"/>).
    /// </summary>
    /// <param name="obj">Столкнувшийся объект</param>
    void Player_Ground(GameObject obj)
    {
        //проверяем не парит ли игрок в воздухе или всетаки приземлился
        m_player.CheckIsFlying();
    }

    /// <summary>
    /// Вызывается при столкновении с овцой.
    /// </summary>
    /// <param name="obj">Столкнувшийся объект</param>
    void Player_Sheep(GameObject obj)
    {
        ObjectiveController.Instance.ChangeProgressByGroup("SheepHit");

        Sheep sheep = obj.GetComponent<Sheep>();
        // A falling or airborne player mounts the sheep; a grounded player that is not falling
        // takes a hit and the sheep becomes a corpse. ChangeToSheepRider hides this player and
        // marks it dead, yet CollisionWith below still runs for it.
        if (m_player.m_lastStepSpeedY < 0 || m_player.IsFly())
        {
            if (m_player.gameObject.active)
            {
                m_player.ChangeToSheepRider(sheep.transform.position, sheep.GetColliderBottom());
                sheep.Ride();
            }
        }
        else
        {
            m_player.DieOf(sheep);
            sheep.ChangeToCorpseSheep();
        }

        m_player.CollisionWith(obj.tag);
    }

    /// <summary>
    /// Вызывается при столкновении с барьером.
    /// </summary>
    /// <param name="obj">Столкнувшийся объект</param>
    void Player_Barrier(GameObject obj)
    {
        ObjectiveController.Instance.ChangeProgressByGroup("BarrierHit");

        // Unlike most handlers, this one tells listeners of the contact before DieOf runs.
        m_player.CollisionWith(obj.tag);

        m_player.DieOf(obj.GetComponent<PlayObject>());
    }

    void Player_Runner(GameObject obj, Vector3 point)
    {
        Runner runner = obj.GetComponent<Runner>();
        // A head hit needs the player's collider centre to be more than 0.25 above the runner's;
        // only an airborne player with a head hit bounces.
        bool headhit = collider.bounds.center.y > runner.collider.bounds.center.y + 0.25f;
        if (m_player.IsFly() && headhit)
        {
            ObjectiveController.Instance.ChangeProgressByGroup("RunnerHit");
            float vel = JUMP_SPEED;
            // Near or past the top of a jump (vertical speed at least -1), the bounce is 15%
            // stronger: 20 × 1.15 = 23.
            if (m_player.rigidbody.velocity.y >= -1f)
            {
                vel *= 1.15f;
            }
            m_player.Jump(vel);
            ComboManager.GetInstance().AddPoint();
            runner.Die();
            // CollisionWith runs after Jump, but IsJumpDown reads the speed stored at the last
            // physics step, so a falling stomp is still reported as jump-down.
            m_player.CollisionWith(obj.tag);
        }
        else
        {
            // Side contacts at or ahead of the player's centre kill both; contacts behind it are
            // ignored, and listeners are not told.
            if (point.x >= transform.position.x)
            {
                m_player.DieOf(runner);
                runner.Die();
                m_player.CollisionWith(obj.tag);
            }
        }
    }

    void Player_BullMan(GameObject obj, Vector3 point)
    {
        BullMan bullMan = obj.GetComponent<BullMan>();
        // IsUpSide is tested with the lowest contact point found above.
        if (m_player.IsFly() && bullMan.IsUpSide(point.y))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("BullmanHit");

            m_player.Jump(JUMP_SPEED);
            bullMan.MakeAngry();

            ComboManager.GetInstance().AddPoint();
        }
        else
        {
            m_player.DieOf(bullMan);
            bullMan.Die();
        }

        m_player.CollisionWith(obj.tag);
    }

    void Player_Bull(GameObject obj)
    {
        // Returns null when the player is inactive; otherwise the rider, spawned 5 above the
        // ground, is moved to the bull's height. The bull is hidden in either case.
        PlayObject objRider = m_player.ChangeToBullRider();
        if (objRider != null)
        {
            Vector3 objPos = objRider.transform.position;
            objPos.y = obj.transform.position.y;
            objRider.transform.position = objPos;
        }
        Bull bull = obj.GetComponent<Bull>();
        bull.Hide();

        m_player.CollisionWith(obj.tag);
    }

    void Player_PowerLifter(GameObject obj)
    {
        PowerLifter powerLifter = obj.GetComponent<PowerLifter>();
        // IsJumpDown needs the player airborne with a negative vertical speed at the last physics
        // step; the lifter dies whatever the outcome.
        if (m_player.IsJumpDown())
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit");

            m_player.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
        }
        else
        {
            m_player.DieOf(powerLifter);
        }
        powerLifter.Die();
        
        m_player.CollisionWith(obj.tag);
    }

    void Player_PowerLifterBag(GameObject obj, Vector3 point)
    {
        PowerLifterBag powerlifterBag = obj.GetComponent<PowerLifterBag>();
        // An airborne player touching the bag's upper side bounces higher (25); any other contact
        // is a hit, and the bag bursts in both cases.
        if (m_player.IsFly() && powerlifterBag.IsUpSide(point.y))
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit");

            m_player.Jump(JUMP_SPEED_SHEEP_BAG);
            ComboManager.GetInstance().AddPoint();
        }
        else
        {
            m_player.DieOf(powerlifterBag);
        }
        powerlifterBag.Bum();

        m_player.CollisionWith(obj.tag);
    }

    void Player_PowerLifterStick(GameObject obj)
    {
        PowerLifterStick powerLifterStick = obj.GetComponent<PowerLifterStick>();
        if (m_player.IsJumpDown())
        {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit");

            m_player.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
        }
        else
        {
            m_player.DieOf(powerLifterStick);
        }
        // The stick is hit whatever the outcome.
        powerLifterStick.Hit();

        m_player.CollisionWith(obj.tag);
    }

    void Player_SheepBag(GameObject obj)
    {
        // While SheepBag is locked, the contact is ignored entirely, listeners included.
        if (!SheepBag.IsLock())
        {
            SheepBag sheepBag = obj.GetComponent<SheepBag>();
            m_player.ChangeToSheepRider(obj.transform.position, sheepBag.GetColliderBottom());

            sheepBag.Hide();
            

            m_player.CollisionWith(obj.tag);
        }
    }
    
    void Player_Ropers(GameObject obj)
    {
        if (m_player.IsJumpDown())
        {
            ObjectiveController.Instance.ChangeProgressByGroup("RoperHit");

            m_player.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
        }
        else
        {
            // The killer is whatever PlayObject the roper object carries.
            m_player.DieOf(obj.GetComponent<PlayObject>());
        }

        m_player.CollisionWith(obj.tag);
    }

    void Player_SheepRope(GameObject obj)
    {
        // Always a bounce, whatever the direction of contact, and it counts toward both the roper
        // and the sheep objectives.
        ObjectiveController.Instance.ChangeProgressByGroup("RoperHit");
        ObjectiveController.Instance.ChangeProgressByGroup("SheepHit");

        m_player.Jump(JUMP_SPEED);
        ComboManager.GetInstance().AddPoint();
        m_player.CollisionWith(obj.tag);
    }

    void Player_SheepFly(GameObject obj)
    {
        // Always a bounce with no possible hit; this handler never calls CollisionWith.
        if (obj == null)
            return;

        ObjectiveController.Instance.ChangeProgressByGroup("SheepHit");

        m_playerSounds.JumpOnSheepFlyGround();
        m_player.Jump(JUMP_SPEED); 
        ComboManager.GetInstance().AddPoint();

        PlayObject poBag = obj.GetComponent<SheepFly>().ConvertToSheepBagBang();
        if (poBag == null) return;

        // The bag moves at the player's horizontal speed and is thrown downward at 7.
        poBag.rigidbody.velocity = new Vector3(PlayerVelocityInfo.Instance.GetVelocity(), -7, 0);
    }

    /// <summary>
    /// Only the counter in OnCollisionEnter records this contact.
    /// </summary>
    void Player_Statue(GameObject obj)
    {
    }

    void Player_StatueHead(GameObject obj)
    {
        // Bounces without a combo point or objective progress.
        m_player.Jump(JUMP_SPEED);
    }

    void Player_SheepFlyGround(GameObject obj)
    {
        SheepFly sheepFly = obj.GetComponent<SheepFly>();
        // The sheep becomes a corpse before the outcome is chosen; when a corpse is returned, it
        // is moved to the Casper layer.
        SheepCorpse corpse = sheepFly.ChangeToCorpseSheep();

        if (corpse != null)
            corpse.SetLayer(LayerMask.NameToLayer("Casper"));

        // The player survives if airborne or if its collider centre is already past the sheep's on
        // x; otherwise it takes a hit.
        if (m_player.IsFly() || collider.bounds.center.x > sheepFly.collider.bounds.center.x)
        {
            m_playerSounds.JumpOnSheepFlyGround();
            m_player.Jump(JUMP_SPEED_SHEEP_ROPE);
            ComboManager.GetInstance().AddPoint();

            if (corpse != null)
            {
                ObjectiveController.Instance.ChangeProgressByGroup("SheepHit");
                corpse.SetVelocity(new Vector2(0, 12));
            }
        }
        else
        {
            m_player.DieOf(sheepFly);
            if (corpse != null)
            {
                // The corpse is flung forward at 1.5 times the player's speed and upward at 8; at
                // a speed of 10 it gets (15, 8).
                corpse.SetVelocity(new Vector2(PlayerVelocityInfo.Instance.GetVelocity() * 1.5f, 8));
            }
        }

        m_player.CollisionWith(obj.tag);
    }

    #endregion
}
