using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runner on the track: its move logic makes it run and jump barriers, the player stomps it or dies
/// on it. Everything it does is forwarded to its IRunner parts in the order they were added. The
/// same class serves the rivals of the start race (AnotherPlayer), pooled under their own key.
/// </summary>
public class Runner : PlayObject
{
	/// <summary>
	/// While set, every killed runner drops a bonus; a new level clears it.
	/// </summary>
	public static bool dropFromAllRanners = false;

	[SerializeField]
	private bool m_anotherPlayer;

	private bool m_dead;
	private bool m_fly;

	private Transform selfTransform;
	private Rigidbody body;

	private int layerCasper;
	private int layerDeadBarrier;

	/// <summary>
	/// The layer the prefab has, given back on every reuse.
	/// </summary>
	private int layerLive;

	private List<IRunner> m_listeners = new List<IRunner>();

	/// <summary>
	/// A rival of the start race rather than a runner of the track.
	/// </summary>
	public bool AnotherPlayer
	{
		get { return m_anotherPlayer; }
	}

	public override string GetKeyName()
	{
		return m_anotherPlayer ? "_other/RunnerStartAnim" : "_obstacles/Runner";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			selfTransform = PlayTransform;
			body = rigidbody;
			layerLive = gameObject.layer;
			layerCasper = LayerMask.NameToLayer("Casper");
			layerDeadBarrier = LayerMask.NameToLayer("DeadBarrier");
		}

		// Pooled reuse: the parts add themselves again in their own Initialize.
		m_listeners.Clear();

		SetLayer(layerLive);
		m_dead = false;
		m_fly = false;

		selfTransform.rotation = Quaternion.identity;
		body.isKinematic = false;
		body.velocity = Vector3.zero;
	}

	public void AddListener(IRunner listener)
	{
		m_listeners.Add(listener);
	}

	public bool IsDead()
	{
		return m_dead;
	}

	public bool IsFly()
	{
		return m_fly;
	}

	/// <summary>
	/// Keeps the runner going at this speed; called every frame by its move logic.
	/// </summary>
	public void Run(float speed)
	{
		if (m_dead)
		{
			return;
		}

		Vector3 v = body.velocity;
		v.x = speed;
		body.velocity = v;

		foreach (IRunner listener in m_listeners)
		{
			listener.Run();
		}
	}

	/// <summary>
	/// Only a runner on the ground can jump.
	/// </summary>
	public void Jump(float speed)
	{
		if (m_dead || m_fly)
		{
			return;
		}

		m_fly = true;
		Vector3 v = body.velocity;
		v.y = speed;
		body.velocity = v;

		foreach (IRunner listener in m_listeners)
		{
			listener.Jump();
		}
	}

	/// <summary>
	/// Knocks the runner down: he stops, is tossed up at jumpSpeed (0 for none) and starts his
	/// tumble; while it lasts he is on the Casper layer so nothing else hits him. A runner killed
	/// with dropBonus, or while dropFromAllRanners is set, leaves a bonus.
	/// Runs once.
	/// </summary>
	public void Die(float jumpSpeed = 0f, bool dropBonus = false)
	{
		if (m_dead)
		{
			return;
		}

		m_dead = true;
		GameInfo.GetInstance().AddDeadRunner(1);

		SetLayer(layerCasper);
		body.velocity = new Vector3(0f, jumpSpeed, 0f);

		if ((dropBonus || dropFromAllRanners) && DropBonus.Instance != null)
		{
			DropBonus.Instance.CreateBonus(selfTransform.position);
		}

		foreach (IRunner listener in m_listeners)
		{
			listener.Die();
		}
	}

	/// <summary>
	/// The tumble is over: the runner lies still as a dead barrier, which the live runners jump.
	/// </summary>
	public void EndDeath()
	{
		Vector3 v = body.velocity;
		v.x = 0f;
		body.velocity = v;
		SetLayer(layerDeadBarrier);
	}

	public void FallOnGround()
	{
		foreach (IRunner listener in m_listeners)
		{
			listener.FallOnGround();
		}
	}

	public override void Deactivate()
	{
		body.velocity = Vector3.zero;
	}

	private void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.CompareTag("Ground"))
		{
			Land();
		}
	}

	/// <summary>
	/// Ends a jump on the first ground contact while coming down; a dead runner lands silently.
	/// </summary>
	private void Land()
	{
		if (!m_fly || body.velocity.y > 0f)
		{
			return;
		}

		m_fly = false;

		if (m_dead)
		{
			return;
		}

		foreach (IRunner listener in m_listeners)
		{
			listener.LandGround();
		}
	}
}
