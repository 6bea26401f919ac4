using UnityEngine;

/// <summary>
/// The barbell a powerlifter holds up. It falls when the lifter falls; the player landing on it
/// makes the lifter drop everything.
/// </summary>
public class PowerLifterStick : PlayObject
{
	/// <summary>
	/// Turn of the falling barbell, in radians per second.
	/// </summary>
	private const float FALL_SPIN = 2f;

	/// <summary>
	/// The visual part, which the lifter puts in front of itself; the first Cmp_VisualBase below
	/// the barbell when not set.
	/// </summary>
	public Transform selfVisual;

	private PowerLifter m_powerLifter;
	private bool m_fallen;

	private Transform selfTransform;
	private Rigidbody body;

	/// <summary>
	/// The layer the prefab has; the lifter moves a fallen barbell to another, so reuse gives it
	/// back.
	/// </summary>
	private int layerStart;

	public override string GetKeyName()
	{
		return "_other/PowerLifterStick";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			selfTransform = PlayTransform;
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
		m_fallen = false;

		selfTransform.rotation = Quaternion.identity;
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
		body.isKinematic = true;
	}

	/// <summary>
	/// Puts the barbell in this lifter's hands.
	/// </summary>
	public void SetPowerLifter(PowerLifter powerLifter)
	{
		m_powerLifter = powerLifter;
		body.isKinematic = true;
	}

	/// <summary>
	/// The player hit the barbell: the lifter falls, and the barbell with him.
	/// </summary>
	public void Hit()
	{
		if (m_powerLifter != null && m_powerLifter.IsAlive())
		{
			// The lifter's Die makes this barbell fall too.
			m_powerLifter.Die();
		}
		else
		{
			Die();
		}
	}

	/// <summary>
	/// The barbell falls out of the lifter's hands, turning as it goes. Runs once.
	/// </summary>
	public void Die()
	{
		if (m_fallen || !gameObject.active)
		{
			return;
		}

		m_fallen = true;
		body.isKinematic = false;
		body.angularVelocity = new Vector3(0f, 0f, FALL_SPIN);
	}

	public override void Deactivate()
	{
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
	}
}
