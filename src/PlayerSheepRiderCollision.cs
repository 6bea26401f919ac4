/*
 * Resolves the sheep rider's collisions by the other object's tag. OnCollisionEnter counts the hit
 * in GameInfo, runs the handler for that tag, and then reports every recognised tag except Ground
 * to PlayerSheepRider. Unknown tags are ignored. Most handlers follow one pattern: a hit from
 * above (flying, jumping down, or a contact on the upper side) bounces the rider and adds a combo
 * point. Other hits turn the rider back into a plain player unless it is invulnerable. Leaving
 * Ground makes the rider recheck its ground state.
 */
using UnityEngine;

public class PlayerSheepRiderCollision : ComponentBase {
    /// <summary>
    /// These are bounce speeds for Jump: the default, a stronger one for powerlifter bags, and the
    /// strongest one, used only by the SheepFly_Ground handler.
    /// </summary>
    const float JUMP_SPEED = 20.0f;
    const float JUMP_SPEED_SHEEP_BAG = 25.0f;
    const float JUMP_SPEED_SHEEP_ROPE = 28.0f;

    PlayerSheepRider m_playerSheepRider;
    PlayerSheepRiderSounds m_sheepRiderSounds;

    /// <summary>
    /// Both components are looked up on every Initialize, not only the first one.
    /// </summary>
    public override void Initialize(bool firstInit) {
        m_playerSheepRider = playObject.GetComponent<PlayerSheepRider>();
        m_sheepRiderSounds = playObject.GetComponent<PlayerSheepRiderSounds>();
    }

    void OnCollisionStay(Collision other) {
    }

    /// <summary>
    /// Leaving a Ground collider asks the rider to re-evaluate whether it still stands on ground.
    /// </summary>
    void OnCollisionExit(Collision other) {
        if (other.gameObject.CompareTag("Ground"))
            m_playerSheepRider.CheckGround();
    }

    void OnCollisionEnter(Collision other) {
        var go = other.gameObject;

        // Each branch increments its own GameInfo counter before calling its handler.
        // HighScoreStatue and StatueHead share StatueCollision.
        if (go.CompareTag("Ground"))
            PlayerSheepRider_Ground(go);
        else if (go.CompareTag("Sheep")) {
            GameInfo.GetInstance().SheepCollision++;
            PlayerSheepRider_Sheep(go);
        } else if (go.CompareTag("Barrier")) {
            GameInfo.GetInstance().BarrierCollision++;
            PlayerSheepRider_Barrier(go);
        } else if (go.CompareTag("BigBarrier")) {
            GameInfo.GetInstance().BigBarrierCollision++;
            Player_BigBarrier(go);
        } else if (go.CompareTag("Runner")) {
            GameInfo.GetInstance().RunnerCollision++;
            // Runner, BullMan and PowerLifterBag receive the first contact point because they
            // decide the outcome by where the hit landed.
            PlayerSheepRider_Runner(go, other.contacts[0].point);
        } else if (go.CompareTag("BullMan")) {
            GameInfo.GetInstance().BullmanCollision++;
            PlayerSheepRider_BullMan(go, other.contacts[0].point);
        } else if (go.CompareTag("Bull")) {
            GameInfo.GetInstance().BullCollision++;
            PlayerSheepRider_Bull(go);
        } else if (go.CompareTag("PowerLifter")) {
            GameInfo.GetInstance().PowerlifterCollision++;
            PlayerSheepRider_PowerLifter(go);
        } else if (go.CompareTag("PowerLifterBag")) {
            GameInfo.GetInstance().PowerlifterBagCollision++;
            PlayerSheepRider_PowerLifterBag(go, other.contacts[0].point);
        } else if (go.CompareTag("PowerLifterStick")) {
            GameInfo.GetInstance().PowerlifterStickCollision++;
            PlayerSheepRider_PowerLifterStick(go);
        } else if (go.CompareTag("SheepBag")) {
            GameInfo.GetInstance().SheepBagCollision++;
            PlayerSheepRider_SheepBag(go);
        } else if (go.CompareTag("Ropers")) {
            GameInfo.GetInstance().RopersCollision++;
            PlayerSheepRider_Ropers(go);
        } else if (go.CompareTag("SheepRope")) {
            GameInfo.GetInstance().SheepRopeCollision++;
            PlayerSheepRider_SheepRope(go);
        } else if (go.CompareTag("SheepFly")) {
            GameInfo.GetInstance().SheepFlyCollision++;
            PlayerSheepRider_SheepFly(go);
        } else if (go.CompareTag("SheepFly_Ground")) {
            GameInfo.GetInstance().SheepFlyGroundCollision++;
            PlayerSheepRider_SheepFlyGround(go);
        } else if (go.CompareTag("HighScoreStatue")) {
            GameInfo.GetInstance().StatueCollision++;
            PlayerSheepRider_Statue(go);
        } else if (go.CompareTag("StatueHead")) {
            GameInfo.GetInstance().StatueCollision++;
            PlayerSheepRider_StatueHead(go);
        } else {
            // An unmatched tag returns here, so no counter, handler or CollisionWith runs for it.
            return;
        }
        // Ground is already handled by LandGround. Every other matched tag is forwarded to the
        // rider as its tag string.
        if (!go.CompareTag("Ground"))
            m_playerSheepRider.CollisionWith(go.tag);
    }

    /// <summary>
    /// A big barrier adds no objective progress. It only unseats the rider when the rider is not
    /// invulnerable.
    /// </summary>
    void Player_BigBarrier(GameObject obj) {
        if (!m_playerSheepRider.IsInvulnerable())
            m_playerSheepRider.ChangeToPlayer();
    }

    /// <summary>
    /// Touching ground ends the combo, so combo points only chain across bounces made without
    /// landing.
    /// </summary>
    void PlayerSheepRider_Ground(GameObject obj) {
        m_playerSheepRider.LandGround();
        ComboManager.GetInstance().EndCombo();
    }

    /// <summary>
    /// The sheep is turned into a corpse before the branch. ChangeToCorpseSheep may return null, so
    /// both uses are guarded.
    /// </summary>
    void PlayerSheepRider_Sheep(GameObject obj) {
        ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1.0f);
        var sheep = obj.GetComponent<Sheep>();
        var corpse = sheep.ChangeToCorpseSheep();

        // When flying, the rider bounces and the corpse gets x 8 and a y value taken from
        // PlayerVelocityInfo. On the ground the corpse gets x 0 and the same y value.
        if (m_playerSheepRider.IsFly()) {
            m_sheepRiderSounds.JumpOnSheepFlyGround();
            m_playerSheepRider.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
            if (corpse != null)
                corpse.SetVelocity(new Vector2(8.0f, PlayerVelocityInfo.Instance.GetVelocity()));
        } else {
            if (!m_playerSheepRider.IsInvulnerable())
                m_playerSheepRider.ChangeToPlayer();
            if (corpse != null)
                corpse.SetVelocity(new Vector2(0.0f, PlayerVelocityInfo.Instance.GetVelocity()));
        }
    }

    void PlayerSheepRider_Barrier(GameObject obj) {
        ObjectiveController.Instance.ChangeProgressByGroup("BarrierHit", 1.0f);
        if (!m_playerSheepRider.IsInvulnerable())
            m_playerSheepRider.ChangeToPlayer();
    }

    void PlayerSheepRider_Runner(GameObject obj, Vector3 point) {
        var runner = obj.GetComponent<Runner>();
        // Counts as from above only when this collider's centre is more than 0.25 higher than the
        // runner's; for example, a runner centre at y 1.0 needs a rider centre above 1.25.
        bool isTop = collider.bounds.center.y > runner.collider.bounds.center.y + 0.25f;
        if (m_playerSheepRider.IsFly() && isTop) {
            ObjectiveController.Instance.ChangeProgressByGroup("RunnerHit", 1.0f);
            float jump = JUMP_SPEED;
            // A rider that is still rising or level (velocity y >= 0) bounces 15% harder: 20 *
            // 1.15 = 23.
            if (m_playerSheepRider.rigidbody.velocity.y >= 0.0f)
                jump *= 1.15f;
            m_playerSheepRider.Jump(jump);
            ComboManager.GetInstance().AddPoint();
            runner.Die(0.0f, true);
        } else if (!m_playerSheepRider.IsInvulnerable()) {
            // A side hit unseats the rider and kills the runner only when the contact x is at or
            // ahead of the rider's x. Contacts behind the rider change nothing.
            bool isChangeToNormal = point.x >= transform.position.x;
            if (isChangeToNormal) {
                m_playerSheepRider.ChangeToPlayer();
                runner.Die(0.0f, true);
            }
        }
    }

    void PlayerSheepRider_BullMan(GameObject obj, Vector3 point) {
        var bullman = obj.GetComponent<BullMan>();
        // The else branch has no invulnerability check, so any hit not from above unseats the
        // rider and kills the bullman.
        if (m_playerSheepRider.IsFly() && bullman.IsUpSide(point.y)) {
            ObjectiveController.Instance.ChangeProgressByGroup("BullmanHit", 1.0f);
            m_playerSheepRider.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
            bullman.MakeAngry();
        } else {
            m_playerSheepRider.ChangeToPlayer();
            bullman.Die();
        }
    }

    void PlayerSheepRider_Bull(GameObject obj) {
        // Swapping to a bull rider leaves a sheep corpse at the rider's position that keeps the
        // rider's current velocity.
        PlayObject sheepCorpse = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/SheepCorpse", transform.position, Quaternion.identity, null, false);

        sheepCorpse.rigidbody.velocity = m_playerSheepRider.rigidbody.velocity;
        
        Bull bull = obj.GetComponent<Bull>();
        // Unity's bool conversion of an object is false for a missing or destroyed component.
        if (bull) {
            bull.Hide();
        }
        if (m_playerSheepRider) {
            PlayObject playerBull = m_playerSheepRider.ChangeToBullRider();
            if (playerBull) {
                // The new bull rider keeps its own x and z but takes the bull's y.
                Vector3 pos = playerBull.transform.position;
                pos.y = obj.transform.position.y;
                playerBull.transform.position = pos;
            }
        }
    }

    void PlayerSheepRider_PowerLifter(GameObject obj) {
        // For the powerlifter body, only jumping down counts as a stomp. Otherwise sheep-bag
        // riding is locked with 2.0 and the rider is unseated.
        if (m_playerSheepRider.IsJumpDown()) {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1.0f);
            m_playerSheepRider.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
        } else if (!m_playerSheepRider.IsInvulnerable()) {
            SheepBag.LockRidding(2.0f);
            m_playerSheepRider.ChangeToPlayer();
        }
        // Die runs in every case, including a stomp. Repeated calls are ignored by PowerLifter's
        // died flag.
        var powerlifter = obj.GetComponent<PowerLifter>();
        powerlifter.Die();
    }

    void PlayerSheepRider_PowerLifterBag(GameObject obj, Vector3 point) {
        var bag = obj.GetComponent<PowerLifterBag>();
        // A bag hit counts from above only for a flying rider whose contact y passes bag.IsUpSide.
        // Such a hit bounces with the stronger 25. Bum runs either way.
        if (m_playerSheepRider.IsFly() && bag.IsUpSide(point.y)) {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1.0f);
            m_playerSheepRider.Jump(JUMP_SPEED_SHEEP_BAG);
            ComboManager.GetInstance().AddPoint();
        } 
        else if (!m_playerSheepRider.IsInvulnerable()) {
            SheepBag.LockRidding(2.0f);
            m_playerSheepRider.ChangeToPlayer();
        }
        bag.Bum();
    }

    void PlayerSheepRider_PowerLifterStick(GameObject obj) {
        // Unlike the body and the bags, failing to jump down onto the stick kills the rider
        // instead of unseating it.
        if (m_playerSheepRider.IsJumpDown()) {
            ObjectiveController.Instance.ChangeProgressByGroup("PowerLifterHit", 1.0f);
            m_playerSheepRider.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
        } else if (!m_playerSheepRider.IsInvulnerable())
            m_playerSheepRider.Die();
        var lifterStick = obj.GetComponent<PowerLifterStick>();
        lifterStick.Hit();
    }

    /// <summary>
    /// A sheep bag always bounces the rider, whatever the direction of the hit. It also arms the
    /// fallen-sheep jump sound through JumpOnSheepFlyGround.
    /// </summary>
    void PlayerSheepRider_SheepBag(GameObject obj) {
        m_sheepRiderSounds.JumpOnSheepFlyGround();
        m_playerSheepRider.Jump(JUMP_SPEED);
        // The converted object may be null. If not, it is pushed forward at the player's velocity
        // and downward at 7.
        var playObj = obj.GetComponent<SheepBag>().ConvertToSheepBagBang();
        if (playObj != null)
            playObj.rigidbody.velocity = new Vector3(PlayerVelocityInfo.Instance.GetVelocity(), -7.0f, 0);
        ComboManager.GetInstance().AddPoint();
    }

    void PlayerSheepRider_Ropers(GameObject obj) {
        var roper = obj.GetComponent<Roper>();
        if (m_playerSheepRider.IsJumpDown()) {
            ObjectiveController.Instance.ChangeProgressByGroup("RoperHit", 1.0f);
            m_playerSheepRider.Jump(JUMP_SPEED);
            ComboManager.GetInstance().AddPoint();
        } else if (!m_playerSheepRider.IsInvulnerable())
            m_playerSheepRider.ChangeToPlayer();
    }

    /// <summary>
    /// A sheep rope advances both the roper and the sheep objectives and always bounces the rider.
    /// </summary>
    void PlayerSheepRider_SheepRope(GameObject obj) {
        ObjectiveController.Instance.ChangeProgressByGroup("RoperHit", 1.0f);
        ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1.0f);
        m_playerSheepRider.Jump(JUMP_SPEED);
        ComboManager.GetInstance().AddPoint();
    }

    void PlayerSheepRider_SheepFly(GameObject obj) {
        // Guards against a null object, unlike the other handlers.
        if (obj == null)
            return;
        m_sheepRiderSounds.JumpOnSheepFlyGround();
        m_playerSheepRider.Jump(JUMP_SPEED);
        ComboManager.GetInstance().AddPoint();
        var playObj = obj.GetComponent<SheepFly>().ConvertToSheepBagBang();
        if (playObj != null) {
            var rigidbody = playObj.rigidbody;
            // Only a non-kinematic body receives the forward and downward push.
            if (!rigidbody.isKinematic)
                rigidbody.velocity = new Vector3(PlayerVelocityInfo.Instance.GetVelocity(), -7.0f, 0);
        }
    }

    void PlayerSheepRider_Statue(GameObject obj) {
    }

    /// <summary>
    /// Hitting the statue head bounces the rider but adds no combo point.
    /// </summary>
    void PlayerSheepRider_StatueHead(GameObject obj) {
        m_playerSheepRider.Jump(JUMP_SPEED);
    }

    void PlayerSheepRider_SheepFlyGround(GameObject obj) {
        var sheepFly = obj.GetComponent<SheepFly>();
        var sheepCorpse = sheepFly.ChangeToCorpseSheep();
        // Counts as a stomp when the rider is flying or its centre x is past the sheep's centre x.
        // It bounces with 28 and tosses the corpse straight up at 8. Otherwise a vulnerable rider
        // is unseated and the corpse is pushed forward at the player's velocity.
        if (m_playerSheepRider.IsFly() || collider.bounds.center.x > sheepFly.collider.bounds.center.x) {
            m_sheepRiderSounds.JumpOnSheepFlyGround();
            ObjectiveController.Instance.ChangeProgressByGroup("SheepHit", 1.0f);
            m_playerSheepRider.Jump(JUMP_SPEED_SHEEP_ROPE);
            ComboManager.GetInstance().AddPoint();
            if (sheepCorpse != null)
                sheepCorpse.SetVelocity(new Vector2(0.0f, 8.0f));
        } else if (!m_playerSheepRider.IsInvulnerable()) {
            m_playerSheepRider.ChangeToPlayer();
            if (sheepCorpse != null)
                sheepCorpse.SetVelocity(new Vector2(PlayerVelocityInfo.Instance.GetVelocity(), 0.0f));
        }
    }
}
