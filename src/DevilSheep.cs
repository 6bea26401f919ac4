using UnityEngine;

/// <summary>
/// A devil sheep of the Hermes tap battle (pool key "_minigame/DevilSheep"), kept under the main
/// camera. It flies in to its spot, tells the battle it arrived, then wanders along its path guide.
/// A tap on it kills it in a burst; when the hero is too slow it shoots him (its "hit" animation,
/// whose "attack" event goes to the battle).
/// </summary>
public class DevilSheep : PlayObject, IAnimEventListener, IInterpolationListener
{
	private const string ANIM_IDLE_NAME = "idle";
	private const string ANIM_AIM_IDLE_NAME = "aimIdle";
	private const string ANIM_HIT_NAME = "hit";

	private const string ANIM_EVENT_SHEEP_HIT = "attack";

	private const string BOOM_KEY = "_minigame/DevilSheepBoom";

	private const string SHEEP_SHOW_SOUND = "Hermes/SheepShow";
	private const string SHEEP_HIDE_SOUND = "Hermes/SheepHide";

	[SerializeField]
	private ModelSheme devilSheepAnim;

	/// <summary>
	/// Brings the sheep in; one is added when the prefab has none.
	/// </summary>
	[SerializeField]
	private Interpolator showUpInterpolator;

	/// <summary>
	/// The arrow the sheep shoots; the model's first named object when not set.
	/// </summary>
	[SerializeField]
	private GameObject arrowPrefab;

	/// <summary>
	/// Reach of a tap around the sheep when it has no collider.
	/// </summary>
	[SerializeField]
	private float tapRadius = 1.5f;

	/// <summary>
	/// The path the sheep wanders once it is at its spot.
	/// </summary>
	public PathGuideBase pathGuide;

	/// <summary>
	/// The sheep's spot, local to the camera.
	/// </summary>
	public Vector3 startPosition;

	private Transform selfTransform;
	private Transform target;

	private bool arrived;
	private float guideTime;

	private Cmp_BattleGermesGame attacker;
	private bool attackDelivered;

	private int sheepShowSoundIndex;
	private int sheepHideSoundIndex;

	public override string GetKeyName()
	{
		return "_minigame/DevilSheep";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			selfTransform = transform;

			if (devilSheepAnim != null)
			{
				// Registered once, so reusing the sheep adds no duplicate listeners.
				devilSheepAnim.AddEvent(ANIM_EVENT_SHEEP_HIT, ANIM_HIT_NAME, this);
				devilSheepAnim.AddCycleEvent(ANIM_HIT_NAME, this);
				devilSheepAnim.AddCycleEvent(ANIM_AIM_IDLE_NAME, this);

				if (arrowPrefab == null && devilSheepAnim.GetNamedObjects().Length > 0)
				{
					arrowPrefab = devilSheepAnim.GetNamedObjects()[0].gameObject;
				}
			}

			if (showUpInterpolator == null)
			{
				showUpInterpolator = GetComponent<Interpolator>();
				if (showUpInterpolator == null)
				{
					showUpInterpolator = gameObject.AddComponent<Interpolator>();
				}
			}
			showUpInterpolator.SetListener(this);

			sheepShowSoundIndex = SoundsPlayer.Instance.GetFoldexIndex(SHEEP_SHOW_SOUND);
			sheepHideSoundIndex = SoundsPlayer.Instance.GetFoldexIndex(SHEEP_HIDE_SOUND);
		}

		pathGuide = null;
		target = null;
		attacker = null;
		attackDelivered = false;
		arrived = false;
		guideTime = 0f;
		selfTransform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// What the sheep aims at: the hero's point on the battle visual.
	/// </summary>
	public void SetTarget(Transform targetPoint)
	{
		target = targetPoint;
	}

	/// <summary>
	/// Flies in from one camera-local point to the other; the battle hears SheepEvent(Back) when it
	/// is there.
	/// </summary>
	public void ShowUp(Vector3 from, Vector3 to)
	{
		arrived = false;
		guideTime = 0f;

		// A Back run goes from the "to" value to the "from" value.
		showUpInterpolator.Stop();
		showUpInterpolator.LerpPosition = true;
		showUpInterpolator.SetFrom(to);
		showUpInterpolator.SetTo(from);
		showUpInterpolator.SetState(InterpolationState.Back);
		showUpInterpolator.Play();

		if (devilSheepAnim != null)
		{
			devilSheepAnim.Play(ANIM_IDLE_NAME);
		}

		PlaySound(true);
	}

	public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
	{
		if (state != InterpolationState.Back)
		{
			return;
		}

		arrived = true;
		guideTime = 0f;
		if (pathGuide != null)
		{
			pathGuide.Begin();
		}

		if (Cmp_BattleGermesGame.Instance != null)
		{
			Cmp_BattleGermesGame.Instance.SheepEvent(state);
		}
	}

	/// <summary>
	/// True when the world point is on the sheep, depth left aside.
	/// </summary>
	public bool DetectCollisionWithPoint(Vector3 point)
	{
		Collider c = collider != null ? collider : GetComponentInChildren<Collider>();
		if (c != null)
		{
			Bounds b = c.bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}

		Vector3 pos = selfTransform.position;
		Vector2 d = new Vector2(point.x - pos.x, point.y - pos.y);
		return d.magnitude <= tapRadius;
	}

	/// <summary>
	/// Shoots the hero: the "attack" event of the hit animation goes to the battle, once per shot
	/// (at the latest when the animation ends, at once when the model has none).
	/// </summary>
	public void Hit(Cmp_BattleGermesGame battle)
	{
		attacker = battle;
		attackDelivered = false;

		if (devilSheepAnim != null)
		{
			devilSheepAnim.Play(ANIM_HIT_NAME);
		}

		if (devilSheepAnim == null || !devilSheepAnim.IsPlaying(ANIM_HIT_NAME))
		{
			DeliverAttack();
		}
	}

	/// <summary>
	/// A new arrow at the sheep, pointing at its target; null when the sheep has no arrow.
	/// </summary>
	public GameObject GetArrowInstance()
	{
		if (arrowPrefab == null)
		{
			return null;
		}

		GameObject arrow = (GameObject)Instantiate(arrowPrefab, selfTransform.position, Quaternion.identity);
		arrow.transform.localScale = Vector3.one;
		if (target != null)
		{
			Vector3 dir = target.position - selfTransform.position;
			arrow.transform.rotation = Quaternion2DHelper.RotationWithDegrees(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
		}
		arrow.SetActiveRecursively(true);
		return arrow;
	}

	/// <summary>
	/// The tapped sheep bursts: a DevilSheepBoom takes its place.
	/// </summary>
	public void Kill()
	{
		if (!gameObject.active)
		{
			return;
		}

		DevilSheepBoom boom = PlayObjectStorage.GetInstance().CreatePlayObjectByName(BOOM_KEY, selfTransform.position, Quaternion.identity, selfTransform.parent, false) as DevilSheepBoom;
		if (boom != null)
		{
			boom.transform.localScale = selfTransform.localScale;
			boom.Play();
		}

		PlaySound(false);
		Hide();
	}

	/// <summary>
	/// The sheep leaves without a burst.
	/// </summary>
	public void Hide()
	{
		showUpInterpolator.Stop();
		if (!gameObject.active)
		{
			return;
		}
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}

	public void AnimEvent(string eventName, ModelSheme mdScheme)
	{
		if (eventName == ANIM_EVENT_SHEEP_HIT)
		{
			DeliverAttack();
		}
	}

	/// <summary>
	/// After a shot the sheep aims once more, then idles.
	/// </summary>
	public void AnimCycleEvent(string animName, ModelSheme mdScheme)
	{
		switch (animName)
		{
			case ANIM_HIT_NAME:
				DeliverAttack();
				devilSheepAnim.Play(ANIM_AIM_IDLE_NAME);
				break;
			case ANIM_AIM_IDLE_NAME:
				devilSheepAnim.Play(ANIM_IDLE_NAME);
				break;
		}
	}

	private void DeliverAttack()
	{
		if (attacker != null && !attackDelivered)
		{
			attackDelivered = true;
			attacker.AnimEvent(ANIM_EVENT_SHEEP_HIT, devilSheepAnim);
		}
	}

	private void PlaySound(bool show)
	{
		HermesSourcesStorage sources = HermesSourcesStorage.Instance;
		if (sources != null)
		{
			SoundsPlayer.Instance.PlayFolder(show ? sources.SheepShow : sources.SheepHide, show ? sheepShowSoundIndex : sheepHideSoundIndex, QueueType.NotEnqueueForce);
		}
	}

	private void Update()
	{
		if (arrived && pathGuide != null)
		{
			guideTime += Time.deltaTime;
			selfTransform.localPosition = startPosition + pathGuide.GetOffset(guideTime);
		}
	}
}
