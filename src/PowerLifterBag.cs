using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One of the two sheep bags at the ends of a powerlifter's barbell. It hangs there until the
/// lifter falls and drops it; the player hitting it makes it burst. What happens is forwarded to
/// its IPowerLifterBag parts, which add themselves once, on the first init.
/// </summary>
public class PowerLifterBag : PlayObject
{
	/// <summary>
	/// Share of the half height above the collider centre where the top side begins.
	/// </summary>
	[SerializeField]
	private float splitLine = 0.5f;

	/// <summary>
	/// The visual part, which the lifter puts in front of itself; the first Cmp_VisualBase below
	/// the bag when not set.
	/// </summary>
	public Transform selfVisual;

	private PowerLifter m_powerLifter;
	private bool m_dropped;
	private bool m_burst;

	private Rigidbody body;

	/// <summary>
	/// The layer the prefab has, given back on every reuse.
	/// </summary>
	private int layerStart;

	private List<IPowerLifterBag> m_listeners = new List<IPowerLifterBag>();

	public override string GetKeyName()
	{
		return "_other/PowerLifterBag";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			body = rigidbody;
			layerStart = gameObject.layer;
			if (selfVisual == null)
			{
				Cmp_VisualBase visual = GetComponentInChildren<Cmp_VisualBase>();
				selfVisual = visual != null ? visual.transform : transform;
			}
		}

		SetLayer(layerStart);
		m_powerLifter = null;
		m_dropped = false;
		m_burst = false;

		body.velocity = Vector3.zero;
		body.isKinematic = true;
	}

	public void AddListeneer(IPowerLifterBag listener)
	{
		m_listeners.Add(listener);
	}

	/// <summary>
	/// Hangs the bag on this lifter's barbell.
	/// </summary>
	public void SetPowerLifter(PowerLifter powerLifter)
	{
		m_powerLifter = powerLifter;
		body.isKinematic = true;
	}

	/// <summary>
	/// True when y is above the collider centre plus splitLine of its half height.
	/// </summary>
	public bool IsUpSide(float y)
	{
		Bounds b = collider.bounds;
		return y > b.center.y + b.extents.y * splitLine;
	}

	/// <summary>
	/// The bag falls off the barbell, sideways at speedX. A burst bag, or one already back in the
	/// pool, stays as it is.
	/// </summary>
	public void Drop(float speedX)
	{
		if (m_dropped || m_burst || !gameObject.active)
		{
			return;
		}

		m_dropped = true;
		body.isKinematic = false;
		body.velocity = new Vector3(speedX, 0f, 0f);

		foreach (IPowerLifterBag listener in m_listeners)
		{
			listener.Drop();
		}
	}

	/// <summary>
	/// The bag bursts: on the barbell with a bang, on the ground with an explosion. It cannot fall
	/// any more and leaves at once. Runs once.
	/// </summary>
	public void Bum()
	{
		if (m_burst || !gameObject.active)
		{
			return;
		}

		m_burst = true;

		foreach (IPowerLifterBag listener in m_listeners)
		{
			if (m_dropped)
			{
				listener.Explode();
			}
			else
			{
				listener.Bang();
			}
			listener.DisableDrop();
		}

		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}

	public override void Deactivate()
	{
		body.velocity = Vector3.zero;
	}
}
