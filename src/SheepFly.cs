using UnityEngine;

/// <summary>
/// A sheep thrown off a cut rope (tag "SheepFly"). It flies along its spline guide, then falls and
/// lies on the ground (tag "SheepFly_Ground") until it is left behind. Jumped on in the air it is
/// knocked down as a rideable sheep bag; run into on the ground it becomes a corpse.
/// </summary>
public class SheepFly : PlayObject
{
	private const string TAG_FLY = "SheepFly";
	private const string TAG_GROUND = "SheepFly_Ground";
	private const string CORPSE_KEY = "_other/SheepCorpse";
	private const string BAG_KEY = "_other/SheepBag";
	private const string BANG_EFFECT = "EffectSheepBang";

	[SerializeField]
	private exSprite m_sprite;

	/// <summary>
	/// Flying pose sprite index in the atlas for each sheep type the rope sheep have.
	/// </summary>
	[SerializeField]
	private int[] m_typeSprites = new int[0];

	private Cmp_SheepFlySplineGuid flyGuid;
	private Cmp_Deactivate deactivator;

	private Transform selfTransform;
	private Rigidbody body;

	private bool m_landed;
	private bool m_gone;

	public override string GetKeyName()
	{
		return "_other/SheepFly";
	}

	public Cmp_SheepFlySplineGuid FlyGuid
	{
		get { return flyGuid; }
	}

	/// <summary>
	/// Returns the sheep to the pool once it is left behind; the sheep thrown forward turn it on
	/// only when they land.
	/// </summary>
	public Cmp_Deactivate Deactivator
	{
		get { return deactivator; }
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			selfTransform = PlayTransform;
			body = rigidbody;
			flyGuid = GetComponentInChildren<Cmp_SheepFlySplineGuid>();
			deactivator = GetComponentInChildren<Cmp_Deactivate>();
			if (m_sprite == null)
			{
				m_sprite = GetComponentInChildren<exSprite>();
			}
		}

		gameObject.tag = TAG_FLY;
		m_landed = false;
		m_gone = false;
		selfTransform.rotation = Quaternion.identity;
		body.isKinematic = false;
		body.velocity = Vector3.zero;
	}

	/// <summary>
	/// Gives the flying sheep the look of the rope sheep it replaces: the type's flying pose when
	/// known, the rope sheep's own sprite index otherwise.
	/// </summary>
	public void SetInfoAboutSprite(int index, int type)
	{
		if (m_sprite == null)
		{
			return;
		}

		if (type >= 0 && type < m_typeSprites.Length)
		{
			m_sprite.SetSprite(m_sprite.atlas, m_typeSprites[type]);
		}
		else if (index >= 0)
		{
			m_sprite.SetSprite(m_sprite.atlas, index);
		}
	}

	/// <summary>
	/// Puts a corpse in the sheep's place and returns it; null when the sheep is already gone or
	/// the pool gives no corpse.
	/// </summary>
	public SheepCorpse ChangeToCorpseSheep()
	{
		if (m_gone)
		{
			return null;
		}

		m_gone = true;
		GameInfo.GetInstance().AddDeadSheep(1);

		SheepCorpse corpse = PlayObjectStorage.GetInstance().CreatePlayObjectByName(CORPSE_KEY, selfTransform.position, Quaternion.identity, selfTransform.parent, false) as SheepCorpse;
		Hide();
		return corpse;
	}

	/// <summary>
	/// The sheep bursts with a bang into a sheep bag in its place, which is returned for the caller
	/// to throw; null when the sheep is already gone or the pool gives no bag.
	/// </summary>
	public PlayObject ConvertToSheepBagBang()
	{
		if (m_gone)
		{
			return null;
		}

		m_gone = true;

		Vector3 pos = selfTransform.position;
		EffectManager.Instance.InstanceOf(BANG_EFFECT, pos);
		PlayObject bag = PlayObjectStorage.GetInstance().CreatePlayObjectByName(BAG_KEY, pos, Quaternion.identity, selfTransform.parent, false);
		Hide();
		return bag;
	}

	public void Hide()
	{
		m_gone = true;
		// Only an active sheep goes back to the pool, so a second call cannot pool it twice.
		if (!gameObject.active)
		{
			return;
		}
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}

	public override void Deactivate()
	{
		body.velocity = Vector3.zero;
	}

	private void FixedUpdate()
	{
		if (m_landed || body.isKinematic)
		{
			return;
		}

		if (body.velocity.y <= 0f && OnGround())
		{
			Land();
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		if (!m_landed && !body.isKinematic && other.gameObject.CompareTag("Ground"))
		{
			Land();
		}
	}

	/// <summary>
	/// The sheep lies where it fell: it becomes a ground obstacle and may leave once behind.
	/// </summary>
	private void Land()
	{
		m_landed = true;
		gameObject.tag = TAG_GROUND;
		body.velocity = Vector3.zero;
		if (deactivator != null)
		{
			deactivator.enabled = true;
		}
	}

	/// <summary>
	/// True when the bottom of the collider is at the ground's top (none without a ground).
	/// </summary>
	private bool OnGround()
	{
		Ground ground = Ground.GetInstance();
		return ground != null && collider.bounds.min.y <= ground.GetHeighGround() + 0.05f;
	}
}
