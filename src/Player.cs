using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Persist;
using ObjectivesForGames;

/// <summary>
/// Player object for a side-scrolling runner: owns running, jumping, gliding and landing, and
/// decides whether a hit kills or is absorbed. Events are forwarded to IPlayer listeners in the
/// order they were added.
/// </summary>
public class Player : PlayerExtenser
{
	#region Конструктор

    /// Конструктор по-умолчанию
    public Player()
    {
    }

	#endregion

	#region Логика игрока

    /// <summary>Неуязвимость после появления/воскрешения</summary>
    public const float INVULNERABLE_TIME = 0.5f;

    /// <summary>
    /// Constants that none of the code in this file reads.
    /// </summary>
    private const float IS_JUMP_UP_TIME = 0.2f;
    private const float MIN_HELMET_VELOCITY = 25;
    private const float MAX_HELMET_VELOCITY = 37;

    [SerializeField]
    private AnimationCurve m_curveHelmet;
    bool m_isFly;

    /// <summary> Автоматизированный способ работы с физикой </summary>
    private Rigidbody body;
    /// <summary> объект компонента с его трансформом</summary>
    private Transform selfTransform;

	/// <summary> Коллайдер игрока</summary>
    private CapsuleCollider capsule;
    /// <summary> Дистанция от центра игрока, до нижней точки коллайдера, по локальной оси Y.</summary>
    private float capsuleBottomOffset;

    /// <summary> Список подписанных на события игрока </summary>
    private List<IPlayer> m_listeners;

    /// <summary>true, если игрок парит в воздухе</summary>
    public bool IsLevitation { get; private set; }

    /// <summary>
    /// Y-составляющая скорости персонажа в физическом мире.
    /// </summary>
    public  float m_lastStepSpeedY { get; private set; }

    /// <summary>
    /// Set once the player is replaced or killed, so repeated Die or ChangeToSheepRider calls do
    /// nothing. DieOfInstant loops until it becomes true.
    /// </summary>
    private bool m_dead;

    /// <summary> Управление магазином игрока </summary>
    private FM_Controller marketController;

    /// <summary> Погрешность определения земли по оси Y </summary>
    private float groundError = 0.01f;

    /// <summary>
    /// получить имя ключа, по которому можно сохранить или загрузить данные
    /// </summary>
    public override string GetKeyName()
    {
        return "_persey/Player";
    }

    /// <summary>
    /// инициализировать (запускается один раз после создания класса)
    /// </summary>
    /// <param name="firstInit">firstInit = true, если инициализация вызывается впервые</param>
    public override void Initialize(bool firstInit)
    {
        // The base class must initialize first, because base.collider and rigidbody are read
        // below.
        base.Initialize(firstInit);

        // Component lookups and the listener list are created only on the first init. Later inits
        // reuse them, so subscribers survive a respawn.
        if (firstInit)
        {
			selfTransform = this.transform;
            body = this.rigidbody;
            m_listeners = new List<IPlayer>();

            // The cast assumes the player's collider is a CapsuleCollider. Any other collider type
            // throws InvalidCastException here.
            capsule = (CapsuleCollider)base.collider;
            CalculateColliderBottomOffset();

            //ищем экземпляр класса отвечающего за управление магазином игрока
            marketController = (FM_Controller)FindObjectOfType(typeof(FM_Controller));
        }

        // Resets any velocity carried over from the previous life before physics resumes.
        rigidbody.velocity = Vector2.zero;

        //Сделать так, чтоб коллайдер был на слое игрока
        SetLayer(LayerMask.NameToLayer("_persey/Player"));

        // On a respawn the object is registered again as the current player. Nothing in this
        // method registers it on the first init.
        if (!firstInit)
        {
            GameInfo.GetInstance().Player = this;
        }
        SetInvulnerableTime(INVULNERABLE_TIME);

        m_dead = false;

		m_lastStepSpeedY = 0;

        // Must run after capsuleBottomOffset is known; it decides whether the player starts
        // airborne or is snapped to the ground.
        CheckIsFlying();

        CameraControllerNew.ListenStickers = true;
    }

    /// <summary>
    /// Offset from the transform pivot down to the capsule's bottom. Example: height 2, center.y
    /// -0.15 gives 1 - (-0.15) = 1.15.
    /// </summary>
    private void CalculateColliderBottomOffset()
    {
        capsuleBottomOffset = capsule.height * 0.5f - capsule.center.y;
    }

    /// <summary>
    /// запуск настроек после инициализации всех компонент повторно (не при первом запуске)
    /// </summary>
    public override void InitializeComplete()
    {
        base.InitializeComplete();

        CheckIsFlying();
    }

    void Invulnerable(float time)
    {
        SetInvulnerableTime(time);
        foreach (IPlayer each in m_listeners)
        {
            each.Invulnerable(time);
        }
        CheckIsFlying();
    }

    /// <summary>
    /// Подписать объект-наследник интерфейса IPlayer на события игрока
    /// </summary>
    public void AddListener(IPlayer listener)
    {
        m_listeners.Add(listener);
    }

    /// <summary> провека парит ли игрок в воздухе </summary>
    /// <returns>true, если в воздухе</returns>
    public bool IsFly()
    {
        return m_isFly;
    }

    public void CheckIsFlying()
    {
        // groundError is subtracted here and added to the ground height below, so the bottom must
        // be more than 2 * groundError (0.02) above the ground to count as flying. Small jitter
        // near the ground therefore reads as landed.
        float actualBottom = selfTransform.position.y - capsuleBottomOffset - groundError;
        SetIsFly(actualBottom > Ground.GetInstance().GetHeighGround() + groundError);
    }

    private void SetIsFly(bool isFly)
    {
        m_isFly = isFly;
        // Landing freezes Y through LandGround. Flying unfreezes Y so gravity can act.
        if (!m_isFly)
        {
            LandGround();
        }
        else
        {
            SetRigidBodyPositionYConst(false);
            SendEvent(EPlayerEvent.Fly);
        }
    }

    public void SetOnGround()
    {
        Vector3 position = selfTransform.position;
        // Places the capsule bottom exactly on the ground. SetIsFly(false) then re-snaps it to
        // half of groundError above the ground.
        position.y = Ground.GetInstance().GetHeighGround() + capsuleBottomOffset;
        selfTransform.position = position;

        SetIsFly(false);
    }
    
    /// <summary> вернуть скорость вверх персонажа</summary>
    public float GetVelocityY()
    {
        return body.velocity.y;
    }

    /// <summary> вернуть скорость вперед персонажа</summary>
    public float GetVelocityX()
    {
        return body.velocity.x;
    }

    /// <summary> Запуск игрока: оповещение подписчиков и неуязвимость </summary>
    public override void Play()
    {
        foreach (IPlayer each in m_listeners)
        {
            each.Created();
        }

        Invulnerable(1.0f);
    }

    /// <summary>
    /// забег
    /// </summary>
    public void Run()
    {
        foreach (IPlayer each in m_listeners)
        {
            each.Run();
        }
    }

    /// <summary>
    /// Установить скорость вперед и включить гравитацию
    /// </summary>
    /// <param name="speed"></param>
    public void SetSpeed(float speed)
    {
        Vector3 v = body.velocity;
        v.x = speed;
        body.velocity = v;
        // Gravity is switched back on with every speed change, in case levitation or SetGravity
        // had turned it off.
        body.useGravity = true;
    }
    
    /// <summary>
    /// остановка движения
    /// </summary>
    public void Stop()
    {
        body.velocity = Vector3.zero;
    }

    public void Jump(float vy)
    {
        SetUpSpeed(vy);
        foreach (IPlayer each in m_listeners)
        {
            each.Jump();
        }
        // m_isFly is set directly, without SetIsFly, so no Fly event is sent. Listeners learn
        // about the jump through Jump() instead.
        m_isFly = true;
        SetRigidBodyPositionYConst(false);
    }
    
    /// <summary>
    /// Конец левитации игрока.
    /// Отправляет событие об окончании левитации игрока.
    /// </summary>
    public void LevitationEnd()
    {
        IsLevitation = false;
        SendEvent(EPlayerEvent.LevitationEnd);
    }

	public void SendEvent(EPlayerEvent plEvent)
	{
		foreach (IPlayer each in m_listeners)
		{
			each.PlayerEvent(plEvent, null);
		}
	}

    /// <summary>
    /// Проверка, падает ли игрок в прыжке.
    /// </summary>
    /// <returns> true если игрок падает и летит </returns>
    public bool IsJumpDown()
    {
        // "Falling" needs both a downward speed from the last physics step and the airborne flag.
        // A negative speed while grounded does not count.
        return m_lastStepSpeedY < 0 && m_isFly;
    }

    /// <summary>
    /// Изменить вертикальную скорость
    /// </summary>
    /// <param name="speed">Задаваемая вертикальная скорость</param>
    public void SetUpSpeed(float speed)
    {
        Vector3 new_velocity = body.velocity;
        new_velocity.y = speed;
        body.velocity = new_velocity;
    }

    /// <summary>
    /// Установить значение использования гравитации для rigidbody игрока
    /// </summary>
    /// <param name="flag"> true - гравитация используется </param>
    public void SetGravity(bool flag)
    {
        body.useGravity = flag;
    }

    public void Die()
    {
        ////если игрок выключен, пропускать
        if (gameObject.active == false)
            return;

        // The combo is ended on every hit, even one that invulnerability or a spare life absorbs.
        ComboManager.GetInstance().EndCombo();

        GetComponent<PlayerSounds>().StopReplic();

        // Проигрываем анимацию смерти
        EPlayerEvent kind = EPlayerEvent.DamageRun;
        // The damage animation plays before the invulnerability check, so an absorbed hit is still
        // shown.
        if (IsFly())
        {
            LevitationEnd();
            kind = EPlayerEvent.DamageJump;
        }
        SendEvent(kind);

        // While invulnerable the hit costs nothing. No life, cape or bonus life is spent.
        if (IsInvulnerable())
        {
            return;
        }

        //покупка бонусов
        if (GameInfo.GetInstance().AdditionalLifes > 0)
        {
            GameInfo.GetInstance().AdditionalLifes--;
            SetInvulnerableTime(INVULNERABLE_TIME);
            return;
        }

        if (!m_dead)
        {
            // KillCloak returns true only if the cape was intact, so the cape absorbs exactly one
            // hit until NewCloak restores it.
            if (PlayerCloakLife.KillCloak())
            {
                SetInvulnerableTime(INVULNERABLE_TIME);
                TittleInfo[] texts = new TittleInfo[2];
                texts[0] = new TittleInfo("CAPE LOST", -1.5f, 1f, null);
                texts[1] = new TittleInfo("CAN'T GLIDE ", 2, 1f, null);
                TittleManager.Instance.ShowText(texts, TittlePos.LeftTop);
                BonusX.CloakLevel = 0;
            }
            else if (FM2_BonusLife.AdditionalLifes > 0)
            {
                FM2_BonusLife.AdditionalLifes--;
                SetInvulnerableTime(INVULNERABLE_TIME);
            }
            else
            {
                foreach (IPlayer each in m_listeners)
                {
                    each.Die();
                }

                Hide();

                m_dead = true;

                //создать труп игрока
                PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/PlayerFall", transform.position, Quaternion.identity);
                
                Helmet helmet = (Helmet)PlayObjectStorage.GetInstance()
                    .CreatePlayObjectByName("_other/Helmet", transform.position + new Vector3(0.6f, 1, 0), Quaternion.identity);
                // Helmet launch speed is 25 plus 12 times the curve value. With the curve in 0..1
                // it spans 25..37, the range of MIN/MAX_HELMET_VELOCITY. It is fired 40 degrees
                // above the +X axis.
                float velocity = MIN_HELMET_VELOCITY + m_curveHelmet.Evaluate(PlayerVelocityInfo.Instance.VelocityCoef) * 12;
                helmet.rigidbody.velocity = velocity * (Quaternion2DHelper.RotationWithDegrees(40) * Vector3.right);
            }
        }
    }

    /// <summary>
    /// Умер из-за определённого объекта
    /// </summary>
    /// <param name="killer">Убийца</param>
    public void DieOf(PlayObject killer)
    {
        GameInfo.GetInstance().Killer = killer;
        Die();

        foreach (IPlayer each in m_listeners)
        {
            each.DieOf(killer);
        }
    }

    /// <summary>
    /// Немедленно умер из-за определённого объекта
    /// </summary>
    public void DieOfInstant(PlayObject killer)
    {
        GameInfo.GetInstance().Killer = killer;
        
        // Forces death past every absorber. Each pass clears invulnerability and consumes one
        // life, the cape or a bonus life, until m_dead is set or the object is hidden (Die then
        // does nothing).
        while (!m_dead && gameObject.active)
        {
            SetInvulnerableTime(-1);
            Die();
        }

        foreach (IPlayer each in m_listeners)
        {
            each.DieOf(killer);
        }
    }

    /// <summary>
    /// Приземлиться на землю
    /// </summary>
    void LandGround()
    {
        foreach (IPlayer each in m_listeners)
        {
            each.LandGround();
        }
        
        ComboManager.GetInstance().EndCombo();

        IsLevitation = false;
        Run();
        Vector3 newPos = transform.position;
        // Rests the capsule half of groundError above the ground. That sits inside the
        // CheckIsFlying tolerance, so the player still reads as grounded.
        newPos.y = Ground.GetInstance().GetHeighGround() + (groundError * 0.5f) + capsuleBottomOffset;
        transform.position = newPos;

        // Y is frozen only after the position is set, so the snap is not overridden.
        SetRigidBodyPositionYConst(true);
        ObjectiveController.Instance.SetZeroProgressByGroup("NoGroundInRow");
    }

    /// <summary>
    /// Коллизия с
    /// </summary>
    /// <param name="tag">Tag.</param>
    public void CollisionWith(string tag)
    {
        bool jumpDown = IsJumpDown();
        foreach (IPlayer each in m_listeners)
        {
            each.CollisionWith(tag, jumpDown);
        }
    }

    public void ChangeToSheepRider(Vector3 sheepPos, float sheepBottom)
    {
        if (gameObject.active == false)
            return;

        if (gameObject.active && !m_dead)
        {
            // The rider is docked to whichever bottom is lower, the sheep's or the player's.
            sheepBottom = Mathf.Min(sheepBottom, GetColliderBottom());

            Vector3 pos = selfTransform.position;
            Vector3 velocity = rigidbody.velocity;

            // The rider spawns halfway between the player's and the sheep's heights.
            pos.y = 0.5f * (pos.y + sheepPos.y);

            PlayObject playerSheepRider = PlayObjectStorage.GetInstance().CreatePlayObjectByName("_persey/PlayerSheepRider",
                                              pos, Quaternion.identity);

            PlayerSheepRider playerSheepRiderLogic = (PlayerSheepRider)playerSheepRider;
            playerSheepRiderLogic.DockColliderToBottom(sheepBottom);

            playerSheepRider.rigidbody.velocity = velocity;

			Cmp_PlayerControl c_playerControl = GetComponentInChildren<Cmp_PlayerControl>();
			Cmp_PlayerSheepRiderControl c_playerSheepRiderControl = playerSheepRider.GetComponentInChildren<Cmp_PlayerSheepRiderControl>();
			// The jump timers are copied so a jump already in progress carries over to the rider.
			c_playerSheepRiderControl.JumpTime = c_playerControl.JumpTime;
			c_playerSheepRiderControl.KeyPressedTime = c_playerControl.KeyPressedTime;

			playerSheepRider.transform.parent = selfTransform.parent;

            PlayerVelocityInfo.Instance.AlgebraicallyIncreaseCoef(0.1f);
            // This overrides the velocity copied earlier with the player's current velocity.
            playerSheepRider.rigidbody.velocity = rigidbody.velocity;
            Hide();

            m_dead = true; // помечаем, чтобы умерший игрок вышел из Update(), если здесь обработалось касание
        }
    }

    public PlayObject ChangeToBullRider()
    {
        if (gameObject.active == false)
            return null;

        Vector3 pos = selfTransform.position;
        // The bull rider spawns 5 units above the ground, at the player's X.
        pos.y = Ground.GetInstance().GetHeighGround() + 5;

        PlayObject playerBullRider = PlayObjectStorage.GetInstance()
            .CreatePlayObjectByName("_persey/PlayerBullRider", pos, Quaternion.identity);

        playerBullRider.transform.parent = selfTransform.parent;
        Hide();

        ComboManager.GetInstance().EndCombo();

        return playerBullRider;
    }

    public void Levitation(float speed)
    {
        // При потере накидки:
        // Начала падать; Левитация остановлена
        if (PlayerCloakLife.CloakLost)
        {
            SendEvent(EPlayerEvent.LevitationNoCloak);
            IsLevitation = true;
            return;
        }

        if (!IsLevitation)
            SendEvent(EPlayerEvent.LevitationStart);

        IsLevitation = true;

        // Braking applies only while falling faster than 0.1. Going up or hovering is left alone.
        if (GetVelocityY() > -0.1f)
            return;

        Vector3 new_velocity = body.velocity;
        new_velocity.y = speed;
        body.velocity = new_velocity;
        body.useGravity = true;

        foreach (IPlayer each in m_listeners)
        {
            each.Levitation();
        }
    }

    public void Hide()
    {
        PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
    }

    /// <summary>
    /// Запрещает движение игрока по оси Y
    /// </summary>
    /// <param name="value">если true то запрещаем, иначе разрешаем</param>
    private void SetRigidBodyPositionYConst(bool value)
    {
        if (value)
            body.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY |
                               RigidbodyConstraints.FreezePositionZ |
                               RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        else
            body.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionZ |
                               RigidbodyConstraints.FreezeRotationX |
                               RigidbodyConstraints.FreezeRotationY;
    }

    void Update()
    {
        // IsSkipJump and UpdateEvent are called every frame.
        IsSkipJump();
        UpdateEvent();
    }

    #endregion

    #region Коллизия

    /// <summary><c>FixedUpdate</c> вызывается 50 раз в секунду.</summary>
    void FixedUpdate()
    {
        // Вычисляем, стоит ли игрок на земле при каждом фиксированном обновлении.
        if (IsFly())
        {
            RaycastHit hit;
            // Sweeps down over the distance fallen this step; rising gives a negative distance.
            bool hitBelow = body.SweepTest(new Vector3(0, -1), out hit, -body.velocity.y*Time.deltaTime);
            // The hit is accepted only on a Ground-tagged collider. Other colliders are handled by
            // PlayerCollision.
            if (hitBelow && hit.transform.CompareTag("Ground"))
            {
                // m_isFly is cleared directly and LandGround called, bypassing SetIsFly so the
                // landing is not run twice.
                m_isFly = false;
                LandGround();
            } 
        }

        // Это надо сделать раньше использования скорости. 
        // В FixedUpdate вставлять, т.к. velocity обновляется каждый физический кадр - ошибок будет меньше
        m_lastStepSpeedY = body.velocity.y;
    }

    /// <summary>
    /// Размещает коллайдер нижней грани капсулы коллайдера на переданной высоте.
    /// </summary>
    public void DockColliderToBottom(float globalY)
    {
        Vector3 pos = transform.position;
        // Clamped so the capsule never docks below ground level plus half of groundError.
        globalY = Mathf.Max(globalY, Ground.GetInstance().GetHeighGround() + groundError * 0.5f);
        pos.y = globalY + capsuleBottomOffset;
        transform.position = pos;

        CheckIsFlying();
    }

    /// <summary> Вернуть значение игрового мира по оси Y где заканчивается коллайдер игрока.</summary>
    public float GetColliderBottom()
    {
        return transform.position.y - capsuleBottomOffset;
    }

    private void ResizeCollider()
    {
        CapsuleCollider c = this.collider as CapsuleCollider;

        // The capsule center is 0.31 in the air and -0.15 on the ground. The bottom is kept in
        // place while the center changes.
        float targetCenterY = m_isFly ? 0.31f : -0.15f;
        if (c.center.y != targetCenterY)
        {
            // The bottom is read with the old offset before the center moves, then docked back to
            // it.
            float colliderBottom = GetColliderBottom();
            c.center = new Vector3(0, targetCenterY, 0);
            DockColliderToBottom(colliderBottom);
        }
        CalculateColliderBottomOffset();
    }

    #endregion
}
