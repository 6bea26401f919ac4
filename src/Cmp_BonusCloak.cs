using System;
using System.Linq;
using UnityEngine;

public class Cmp_BonusCloak : PlayObject
{
	public enum CloakState
	{
		PURSUIT,
		UPWARD,
		LOSS
	}

	/// <summary>
	/// Смещение по высоте от игрока.
	/// </summary>
	[SerializeField]
	private float Y = 8.0f;

	[SerializeField]
	private float deltaY = 1f;

	/// <summary>
	/// Время, в течение которого плащ преследует игрока.
	/// </summary>
	[SerializeField]
	private float pursuitTime = 20f;

	/// <summary>
	/// Множитель более быстрого приближения к игроку при старте.
	/// </summary>
	[SerializeField]
	private float pursuitSpeed = 1f;

	/// <summary>
	/// Длина анимации выпадения плаща из-за потерянного игроком хвоста.
	/// </summary>
	[SerializeField]
	private float lossAnimationLength = 5f;

	/// <summary>
	/// Длина пути по X анимации выпадения плаща из-за потерянного игроком хвоста.
	/// </summary>
	[SerializeField]
	private float lossLengthX = 100f;

	/// <summary>
	/// Высота полета плаща при выпадении.
	/// </summary>
	[SerializeField]
	private float lossY = 8.0f;

	/// <summary>
	/// Начальный угол плаща при выпадении.
	/// </summary>
	[SerializeField]
	private float lossAngleFrom = -20.0f;

	/// <summary>
	/// Конечный угол плаща при выпадении.
	/// </summary>
	[SerializeField]
	private float lossAngleTo = -390.0f;

	[SerializeField]
	private GameObject fxPrefab;

	private float time = 0f;

	/// <summary>
	/// Текущее состояние обновления плаща.
	/// </summary>
	private CloakState state = CloakState.UPWARD;

	[SerializeField]
	private BonusWing leftWing;

	[SerializeField]
	private BonusWing rightWing;

	[SerializeField]
	private Collider selfCollider;

	private float lossAnimationTime;

	private float lossZ;

	private Vector2 lossStartPosition;

	private Vector2 lossFinishPosition;
	
	private Vector2 lossDeltaPosition;

	private bool needToSetDeformable = false;

	[SerializeField]
	private AnimationCurve curvePositionX;

	[SerializeField]
	private AnimationCurve curvePositionY;

	[SerializeField]
	private AnimationCurve curveAngle;

	[SerializeField]
	private Cmp_CloakWeight[] weights;

	[SerializeField]
	private BonusWing[] wings;

	[SerializeField]
	private Cmp_BonusCloakVisual cloakVisual;

	private Transform t;

	private void Awake()
	{
		t = transform;
	}

	public override void Initialize(bool firstInit)
	{
		// Each reuse restarts the cloak tilted at -20 degrees and rising, until SetState is
		// called.
		t.rotation = Quaternion2DHelper.RotationWithDegrees(-20);
		state = CloakState.UPWARD;
	}

	/// <summary>
	/// Установит В свойства анимации выпадения плаща из-за потерянного игроком хвоста.
	/// </summary>
	private void SetLossAnimation()
	{
		lossAnimationTime = 0;
		Vector3 p = t.position;
		// The loss animation is drawn 9 units deeper in z than where it started.
		lossZ = p.z + 9;
		lossStartPosition = p;
		lossFinishPosition = new Vector2(lossStartPosition.x + lossLengthX, lossY);
		lossDeltaPosition = lossFinishPosition - lossStartPosition;
		SetDeformable(false);
		needToSetDeformable = true;
	}

	private void SetDeformable(bool isEnabled)
	{
	}

	/// <summary>
	/// Установит текущее состояние плаща.
	/// </summary>
	public void SetState(CloakState state)
	{
		// если уходим из состояния "теряемся"
		if (this.state == CloakState.LOSS && state != CloakState.LOSS)
		{
			SetDeformable(true);
		}
		this.state = state;
		// Only a pursuing cloak can be touched.
		selfCollider.enabled = state == CloakState.PURSUIT;
		if (state == CloakState.LOSS)
		{
			SetLossAnimation();
		} else if (state == CloakState.PURSUIT)
		{
			// A higher time value starts the cloak further ahead of the player. It then closes in
			// at velocityX per second.
			time = pursuitTime;
		}
	}

	/// <summary>
	/// Добавление эффекта мигания.
	/// </summary>
	private void AddFX(bool setParent)
	{
		// Both wing effects start from the wings' current pose and spin. Only the left one is
		// mirrored.
		Cmp_BonusWingFX fx = ((GameObject) UnityEngine.Object.Instantiate(fxPrefab, leftWing.transform.position, leftWing.transform.rotation)).GetComponent<Cmp_BonusWingFX>();
		fx.SetRotationVelocity(leftWing.DeltaAngle);
		fx.SetLeft();
		if (setParent) fx.transform.parent = t;
		fx = ((GameObject) UnityEngine.Object.Instantiate(fxPrefab, rightWing.transform.position, rightWing.transform.rotation)).GetComponent<Cmp_BonusWingFX>();
		fx.SetRotationVelocity(rightWing.DeltaAngle);
		if (setParent) fx.transform.parent = t;
	}

	public override void Deactivate()
	{
		AddFX(false);
	}

	public override string GetKeyName()
	{
		return "_obstacles/bonusCloak";
	}

	/// <summary>
	/// Обновление состояния, когда плащ отстает от игрока.
	/// </summary>
	private void UpdatePursuit()
	{
		PlayObject player = GameInfo.GetInstance().Player;
		if (CheckPlayer(player))
		{
			float recommendedX = player.PlayTransform.position.x - 1f;
			Vector3 p = t.position;
			float velocityX = 1;
			if (player is PlayerSheepRider)
			{
				velocityX = 1.2f;
			}
			else if (player is PlayerBullRider)
			{
				velocityX = 2f;
			}
		velocityX += PropertiesResolverLevitation.ValueViewInScreenCloakSpeedTotal;

	    // This floor keeps the approach from stalling or reversing if the levitation property is
	    // negative.
	    if  (velocityX < 0.1f) velocityX = 0.1f;


			p.y = Y + deltaY * Mathf.Sin(p.x * 0.1f);
			// The gap to the player is pursuitSpeed × remaining time. For example, 20 left × 1
			// puts the cloak 20 units ahead of player x - 1, and the gap never goes negative.
			p.x = recommendedX + pursuitSpeed * Mathf.Max(0, time -= (Time.deltaTime) * velocityX );
			t.position = p;
		}
	}

	/// <summary>
	/// Обновление состояния, когда игрок потерялся.
	/// </summary>
	private void UpdateUpward()
	{
		float d = Time.deltaTime;
		t.Translate(0, 5f * d, 0);
		// The rotation toward upright happens at only deltaTime degrees per frame, so it is very
		// slow.
		t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.identity, d);
		if (t.position.y > 15f)
		{
			// The cloak is returned to storage once it rises above y = 15.
			PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
		}
	}

	/// <summary>
	/// Обновление состояния, когда плащ выпадает из-за утерянного полностью игрока.
	/// </summary>
	private void UpdateLoss()
	{
		// CHECK IS LOST BEGIN
		PlayObject player = GameInfo.GetInstance().Player;
		// Коррекция по X. Для того чтобы, если игрок поскользнется и упадет, то плащ не улетал в даль.
		if (player != null && !(player is PlayerFall))
	    {
			// The start x follows the player, so the loss path stays on screen unless the player
			// has fallen.
			lossStartPosition.x = player.PlayTransform.position.x;
		}
		// CHECK IS LOST END

		float progress = lossAnimationTime / lossAnimationLength;
		Vector2 position = lossStartPosition +
			new Vector2(lossDeltaPosition.x * curvePositionX.Evaluate(progress), lossDeltaPosition.y * curvePositionY.Evaluate(progress));
		t.position = new Vector3(position.x, position.y, lossZ);

		if (needToSetDeformable && progress >= 0.15f)
		{
			needToSetDeformable = false;
			SetDeformable(true);
		}

		lossAnimationTime += Time.deltaTime;
		if (lossAnimationTime >= lossAnimationLength)
		{
			PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
		}
	}

	private bool CheckPlayer(PlayObject player)
	{
		// Pursuit is dropped whenever the player is gone, has fallen, or no longer has a lost
		// cloak.
		if (player == null
			|| player is PlayerFall
			|| !PlayerCloakLife.CloakLost)
		{
			SetState(CloakState.UPWARD);
			return false;
		}
		return true;
	}

	private void LateUpdate()
	{
		switch (state)
		{
			case CloakState.PURSUIT:
				UpdatePursuit();
				break;
			case CloakState.UPWARD:
				UpdateUpward();
				break;
			case CloakState.LOSS:
				UpdateLoss();
				break;
		}
	}
}
