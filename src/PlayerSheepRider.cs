/*
 * Holds the physics and lifecycle of the player while riding a sheep. It keeps an airborne flag
 * and the previous frame's vertical speed, which together detect downward stomps. Run, jump,
 * collision, landing, death and dismount events are broadcast to IPlayerSheepRider listeners,
 * including the visual and head components. The capsule collider switches between a jump shape and
 * a ground shape, and the object is positioned by its collider bottom. Losing the sheep uses up
 * spare lives first; otherwise it spawns the next object and a sheep corpse and deactivates itself
 * through PlayObjectStorage. A static berserk mode gives a decaying speed boost and cycles mesh
 * colors until 200 meters have passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSheepRider : PlayerExtenser
{
    private const float INVULNERABLE_TIME = 1;

    Transform selfTransform;
    Rigidbody body;
    CapsuleCollider capsule;

    bool m_isFly;

    float lastStepSpeedY;

    List<IPlayerSheepRider> m_listeners;

    float startMeters = -2.0f;

    #region IPlayObject member
    public override string GetKeyName()
    {
        return "_persey/PlayerSheepRider";
    }

    public override void Initialize(bool firstInit)
    {
        base.Initialize(firstInit);
        // Components and the listener list are created only once; later activations reuse them, so
        // listeners stay registered.
        if (firstInit)
        {
            selfTransform = transform;
            capsule = (CapsuleCollider)collider;
            body = rigidbody;
            m_listeners = new List<IPlayerSheepRider>();
        }
        // Physics is reset on every activation, because Deactivate turns gravity off and zeroes
        // velocity.
        body.useGravity = true;
        rigidbody.velocity = Vector2.zero;

        SetLayer(LayerMask.NameToLayer("_persey/Player"));
        SetInvulnerableTime(INVULNERABLE_TIME);

        PropertiesResolverLevitation.ValueIsPlayerSheepRider = true;

        // The per-ride life counter is refilled from AdditionalLifes only when
        // BonusX.MaxLevelSheep is below 1; otherwise it keeps its current value.
        if (BonusX.MaxLevelSheep < 1)
        {
            _currentAdditionalLifes = AdditionalLifes;
        }
    }

    public override void InitializeComplete()
    {
        base.InitializeComplete();
        GameInfo.GetInstance().Player = this;
        // Sets the airborne flag from the collider bottom against the ground, then tells the
        // listeners to start their run animations.
        startMeters = GameInfo.GetInstance().GetRun();
        CheckGround();
        Run();
    }

    public void CheckGround()
    {
        m_isFly = GetColliderBottom() > Ground.GetInstance().GetHeighGround();
    }

    public void CollisionWith(string tag)
    {
        // lastStepSpeedY comes from the previous LateUpdate, so a stomp is judged by the vertical
        // speed before the collision.
        bool jumpDown = IsJumpDown();

        foreach (IPlayerSheepRider listener in m_listeners)
        {
            listener.CollisionWith(tag, jumpDown);
        }
    }
    #endregion

    #region IPlayerObjChanges
    public void AddListener(IPlayerSheepRider listener)
    {
        m_listeners.Add(listener);
    }
    #endregion

    public bool IsJumpDown()
    {
        return lastStepSpeedY < 0 && m_isFly;
    }

    public bool IsFly()
    {
        return m_isFly;
    }

    public void SetIsFly(bool isFly)
    {
        m_isFly = isFly;
    }

    public void SetOnGround()
    {
        m_isFly = false;
    }

    public Vector3 GetVelocity()
    {
        return body.velocity;
    }

    public void Run()
    {
        foreach (IPlayerSheepRider listener in m_listeners)
            listener.Run();
    }

    public void SetSpeed(float speed)
    {
        Vector3 vel = body.velocity;
        // Only the horizontal speed changes; gravity is turned back on because SetUpSpeed may have
        // turned it off.
        vel.x = speed;
        body.velocity = vel;
        body.useGravity = true;
    }

    public void Jump(float speed)
    {
        Vector3 vel = body.velocity;
        // Listeners hear of the jump before the taller jump collider is applied.
        vel.y = speed;
        body.velocity = vel;

        foreach (IPlayerSheepRider listener in m_listeners)
            listener.Jump();
        m_isFly = true;

        ChangeCollider(m_isFly);
    }

    public void SetUpSpeed(float speed)
    {
        m_isFly = true;
        Vector3 vel = body.velocity;
        vel.y = speed;
        body.velocity = vel;
        // With gravity off, the set vertical speed holds until SetSpeed turns gravity back on.
        body.useGravity = false;
    }

    public void Die()
    {
        // As the hero's death (Player.Die): a spare life absorbs the hit; else the sheep is left
        // dead where it ran and the rider falls.
        if (!gameObject.active) return;

        // The combo ends and the voice line stops even when a spare life absorbs the hit.
        ComboManager.GetInstance().EndCombo();
        GetComponent<PlayerSheepRiderSounds>().StopReplic();

        if (GameInfo.GetInstance().AdditionalLifes > 0)
        {
            GameInfo.GetInstance().AdditionalLifes--;
            SetInvulnerableTime(INVULNERABLE_TIME);
            return;
        }

        foreach (IPlayerSheepRider listener in m_listeners)
            listener.Die();

        // The sheep level resets and the corpse keeps 90% of the rider's velocity. This object is
        // then deactivated and PlayerFall is spawned at the same spot.
        BonusX.SheepLevel = 0;
        PlayObject corpse = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/SheepCorpse", selfTransform.position, Quaternion.identity, null, false);
        corpse.rigidbody.velocity = 0.9f * body.velocity;
        Hide();
        PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/PlayerFall", selfTransform.position, Quaternion.identity);
    }

    public void LandGround()
    {
        // Landing is handled once per flight; ground contacts while already grounded are ignored.
        if (!m_isFly) return;

        m_isFly = false;
        
        foreach (IPlayerSheepRider listener in m_listeners)
            listener.LandGround();
        
        ComboManager.GetInstance().EndCombo();

        // Restores the ground collider and docks it to the ground height. Run then lets the visual
        // reset its combo.
        ChangeCollider(m_isFly);
        DockColliderToBottom(Ground.GetInstance().GetHeighGround());

        Run();

        ObjectiveController.Instance.SetZeroProgressByGroup("NoGroundInRow");
        
    }

    public void ChangeToPlayer()
    {
        // Berserk mode makes the rider immune to dismount. After that, per-ride lives are used
        // before GameInfo lives. SheepLevel is reset only once the per-ride lives are gone, even
        // if a GameInfo life then keeps the rider mounted.
        if (!gameObject.active || IsSheepBerserk) return;
        if (_currentAdditionalLifes > 0)
        {
            _currentAdditionalLifes--;
            return;
        }

        BonusX.SheepLevel = 0;
        GetComponent<PlayerSheepRiderSounds>().StopReplic();
        
        if (GameInfo.GetInstance().AdditionalLifes > 0)
        {
            GameInfo.GetInstance().AdditionalLifes--;
        }
        else
        {
            foreach (IPlayerSheepRider listener in m_listeners)
                listener.ChangeToPlayer();
            
            // The replacement is spawned only if this object is still active after its listeners
            // were notified.
            if (gameObject.active)
            {
                // Taking the higher of collider bottom and ground keeps the new player from being
                // placed below the ground.
                float groundY = Mathf.Max(GetColliderBottom(), Ground.GetInstance().GetHeighGround());
                Vector3 position = selfTransform.position;
                PlayObject newPlayObject = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/Player", position, Quaternion.identity, null, false);
                
                ((Player)newPlayObject).DockColliderToBottom(groundY);
                
                Cmp_PlayerControl control = newPlayObject.GetComponentInChildren<Cmp_PlayerControl>();
                Cmp_PlayerSheepRiderControl sheepControl = this.GetComponentInChildren<Cmp_PlayerSheepRiderControl>();
                // Copies the jump and key timings so a jump input in progress carries over to the
                // new player.
                control.JumpTime = sheepControl.JumpTime;
                control.KeyPressedTime = sheepControl.KeyPressedTime;

                // Below a coefficient of 1, dismounting lowers it by 0.1.
                if (PlayerVelocityInfo.Instance.VelocityCoef < 1.0f)
                    PlayerVelocityInfo.Instance.AlgebraicallyIncreaseCoef(-0.1f);

                newPlayObject.transform.parent = selfTransform.parent;
                newPlayObject.rigidbody.velocity = rigidbody.velocity;
                PlayObject corpse = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_other/SheepCorpse", selfTransform.position, Quaternion.identity, null, false);

                corpse.rigidbody.velocity = 0.9f * body.velocity;
                
                ComboManager.GetInstance().EndCombo();

                Hide();
            }
        }
    }

    public PlayObject ChangeToBullRider()
    {
        if (!gameObject.active)
            return null;

        Vector3 position = selfTransform.position;
        // The bull rider appears 5 units above ground level at the rider's x; the method returns
        // null when this object is inactive.
        position.y = Ground.GetInstance().GetHeighGround() + 5.0f;
        PlayObject newPlayObject = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/PlayerBullRider", position, Quaternion.identity, null, false);

        newPlayObject.transform.parent = selfTransform.parent;

        ComboManager.GetInstance().EndCombo();

        Hide();

        return newPlayObject;
    }

    public void Hide()
    {
        PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
    }
    #region SelfUpdate

	void Update()
	{
		IsSkipJump();
		UpdateEvent();

        BerserkUpdate();
	}

	void LateUpdate()
	{
		// Recorded after the frame's updates, for IsJumpDown on the next collision.
		lastStepSpeedY = body.velocity.y;
	}
    #endregion

    #region Collider
    void ChangeCollider(bool toJump)
    {
        if (toJump)
        {
            // The bottom offset is height/2 − center.y, which is 1.54 − 0.82 = 0.72 in the air and
            // 1.17 − 0.09 = 1.08 on the ground.
            capsule.center = new Vector3(-0.04f, 0.82f, 0.0f);
            capsule.height = 3.08f;
        }
        else
        {
            capsule.center = new Vector3(-0.04f, 0.09f, 0.0f);
            capsule.height = 2.34f;
        }
    }
    #endregion

    /// <summary>
    /// Stops motion and gravity while the object is pooled; Initialize turns gravity back on.
    /// </summary>
    public override void Deactivate()
    {
        // select velocity
        body.velocity = Vector3.zero;
        
        // select gravity
        body.useGravity = false;
    }

	public void DockColliderToBottom(float globalY)
	{
		ChangeCollider(false);
		Vector3 pos = transform.position;
		// With the ground collider, globalY 0 places the rider at y 1.08, but never below the
		// ground height.
		pos.y = Mathf.Max(globalY + CalculateColliderBottomOffset(), Ground.GetInstance().GetHeighGround());
		transform.position = pos;
	}

	public float GetColliderBottom()
	{
		return transform.position.y - CalculateColliderBottomOffset();
	}

	float CalculateColliderBottomOffset()
	{
		return capsule.height * 0.5f - capsule.center.y;
	}

    #region Berserk
    /// <summary>
    /// Negative values are stored as 0, and setting this also refills the per-ride counter.
    /// </summary>
    public static int AdditionalLifes
    {
        get { return _additionalLifes; }
        set
        {
            _additionalLifes = value < 0 ? 0 : value;
            _currentAdditionalLifes = _additionalLifes;
        }
    }
    public static bool IsSheepBerserk
    {
        get { return _isSheepBerserk; }
        set { _isSheepBerserk = value; }
    }
    private static int _additionalLifes= 0;
    private static int _currentAdditionalLifes = _additionalLifes;

    private static bool _isSheepBerserk = false;
    private static float lastRun = 0;
    private static float startRun = 0;
    private static bool started = false;
    private static MeshFilter[] meshFilter = null;
    private static float colorAngle = 0;
    private static float colorInterpolateScale = 0;

    private static float velocityAdd = 0;
    private static float runWhileActive = 200.0f;

    private static void StartBerserk()
    {
        started = true;
        colorInterpolateScale = 0;
        TittleManager.Instance.ShowText(new TittleInfo[] { new TittleInfo("BERSERK SHEEP !", 0, 1) }, TittlePos.Center);
        IsSheepBerserk = true;
        startRun = GameInfo.GetInstance().GetRun();
        lastRun = startRun;
    }

    /// <summary>
    /// Resets 4-vertex meshes to white and drops a sheep level of 5 to 4.
    /// </summary>
    private static void EndBerserk()
    {
        IsSheepBerserk = false;
        TittleManager.Instance.ShowText(new TittleInfo[] { new TittleInfo("BERSERK SHEEP OFF", 0, 1) }, TittlePos.Center);
        started = false;
        colorInterpolateScale = 0;
        velocityAdd = 0;
        if (meshFilter != null)
        {
            foreach (MeshFilter mf in meshFilter)
            {
                if (mf.mesh.vertexCount == 4)
                {
                    mf.mesh.colors = new Color[] { Color.white, Color.white, Color.white, Color.white };
                }
            }
        }
        if (BonusX.SheepLevel == 5)
        {
            BonusX.SheepLevel--;
        }
    }

    /// <summary>
    /// When IsSheepBerserk turns true, the first update only decays the boost, gathers the child
    /// meshes and starts berserk. After that the boost becomes (boost + 4) × 0.89 each frame, which
    /// settles near 32.4. The boost is added to the x velocity of GameInfo's player and applied to
    /// this rigidbody.
    /// </summary>
    private void BerserkUpdate()
    {
        if (IsSheepBerserk)
        {
            PlayObject player = GameInfo.GetInstance().Player;

            if (started)
            {
                velocityAdd += 4.0f;
            }
            velocityAdd *= 0.89f;
            Vector3 newVel = (player as PlayerSheepRider).rigidbody.velocity;
            newVel.x += velocityAdd;
            rigidbody.velocity = newVel;

            if (!started)
            {
                meshFilter = GetComponentsInChildren<MeshFilter>();
                StartBerserk();
            }
            started = true;

            // The title shows the distance left every 25 m or more. For example, 51 m in gives
            // (int)(51/25) = 2, so it shows "150 METERS LEFT"; at 200 m berserk ends.
            if (GameInfo.GetInstance().GetRun() - startRun >= runWhileActive)
            {
                EndBerserk();
            }
            else if (GameInfo.GetInstance().GetRun() - lastRun > 25)
            {
                lastRun = GameInfo.GetInstance().GetRun();
                TittleManager.Instance.ShowText(new TittleInfo[] { new TittleInfo(runWhileActive - 25f * (int)((lastRun - startRun) / 25) + " METERS LEFT", 0, 1) }, TittlePos.Center);
            }


            // The color phase advances 0.05 per frame, and the blend away from white grows 0.01
            // per frame, reaching full color after about 100 frames.
            colorAngle += 0.05f;

            if (started)
            {
                if (colorInterpolateScale < 1.0f)
                    colorInterpolateScale += 0.01f;
            }

            if (meshFilter != null)
            {
                foreach (MeshFilter mf in meshFilter)
                {
                    // Only 4-vertex meshes are tinted, each corner getting its own mix of |cos|
                    // and |sin| of the phase.
                    if (mf.mesh.vertexCount == 4)
                    {
                        float absCos = Mathf.Abs(Mathf.Cos(colorAngle));
                        float absSin = Mathf.Abs(Mathf.Sin(colorAngle));

                        Color[] finalColor = new Color[]{
                                                       new Color(absCos, absSin, 1.0f - absCos),
                                                       new Color(absSin, absCos, 1.0f - absCos),
                                                       new Color(absCos, absSin, 1.0f - absSin),
                                                       new Color(absSin, absCos, 1.0f - absSin)
                                                   };

                        mf.mesh.colors = new Color[] {
                                Color.Lerp(Color.white, finalColor[0], colorInterpolateScale), 
                                Color.Lerp(Color.white, finalColor[1], colorInterpolateScale),
                                Color.Lerp(Color.white, finalColor[2], colorInterpolateScale),
                                Color.Lerp(Color.white, finalColor[3], colorInterpolateScale)
                        };
                    }
                }
            }
        }
    }
    #endregion
}
