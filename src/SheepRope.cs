using UnityEngine;

/// <summary>
/// A sheep hung on the rope between two ropers. Anything but the ground touching it cuts the line
/// through its Ropers, which throws every sheep as a SheepFly with the same look.
/// </summary>
public class SheepRope : PlayObject
{
	[SerializeField]
	private float m_length = 1f;

	[SerializeField]
	private exSprite m_sprite;

	/// <summary>
	/// Sprite index in the atlas for each sheep type; each sheep picks one type at random.
	/// </summary>
	[SerializeField]
	private int[] m_typeSprites = new int[0];

	private float m_halfLength;
	private int m_type;

	private Ropers m_ropers;
	private Rigidbody body;

	/// <summary>
	/// The layer the prefab has, given back on every reuse.
	/// </summary>
	private int layerStart;

	public override string GetKeyName()
	{
		return "_other/SheepRope";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			m_halfLength = m_length * 0.5f;
			body = rigidbody;
			layerStart = gameObject.layer;
			if (m_sprite == null)
			{
				m_sprite = GetComponentInChildren<exSprite>();
			}
		}

		m_ropers = null;
		SetLayer(layerStart);

		// The sheep hangs where its Ropers puts it.
		body.velocity = Vector3.zero;
		body.isKinematic = true;

		m_type = m_typeSprites.Length > 0 ? Random.Range(0, m_typeSprites.Length) : -1;
		if (m_type >= 0 && m_sprite != null)
		{
			m_sprite.SetSprite(m_sprite.atlas, m_typeSprites[m_type]);
		}
	}

	public void SetRopers(Ropers ropers)
	{
		m_ropers = ropers;
	}

	public float GetHalfLength()
	{
		return m_halfLength;
	}

	/// <summary>
	/// The look of this sheep: its sprite index in the atlas and its type (-1 when unknown).
	/// </summary>
	public void GetInfoAboutSprite(out int index, out int type)
	{
		index = m_sprite != null ? m_sprite.index : -1;
		type = m_type;
	}

	public void Hide()
	{
		// Only an active sheep goes back to the pool, so a second call cannot pool it twice.
		if (!gameObject.active)
		{
			return;
		}
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}

	private void OnCollisionEnter(Collision other)
	{
		// Resting on the ground must not cut the line.
		if (m_ropers != null && !other.gameObject.CompareTag("Ground"))
		{
			m_ropers.Hit(this);
		}
	}
}
