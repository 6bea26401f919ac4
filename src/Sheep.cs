using UnityEngine;

/// <summary>
/// Sheep running on the track. Landing on it makes the player a sheep rider; running into it, or a
/// thrown helmet, leaves a sheep corpse in its place.
/// </summary>
public class Sheep : PlayObject
{
	private const string CORPSE_KEY = "_other/SheepCorpse";

	private bool m_gone;

	private Transform selfTransform;
	private Rigidbody body;

	public override string GetKeyName()
	{
		return "_obstacles/Sheep";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			selfTransform = PlayTransform;
			body = rigidbody;
		}

		m_gone = false;
		body.velocity = Vector3.zero;
	}

	/// <summary>
	/// World height of the bottom of the sheep's collider; the rider is docked to it.
	/// </summary>
	public float GetColliderBottom()
	{
		return collider.bounds.min.y;
	}

	/// <summary>
	/// The player mounts the sheep: this sheep leaves the track, the rider carries its own.
	/// </summary>
	public void Ride()
	{
		if (m_gone)
		{
			return;
		}

		m_gone = true;
		GameInfo.GetInstance().AddRideSheep(1);
		Hide();
	}

	/// <summary>
	/// Puts a corpse moving as the sheep did in its place and returns it; null when the sheep is
	/// already gone or the pool gives no corpse.
	/// </summary>
	public SheepCorpse ChangeToCorpseSheep()
	{
		if (m_gone)
		{
			return null;
		}

		m_gone = true;
		GameInfo.GetInstance().AddDeadSheep(1);

		Vector3 velocity = body.velocity;
		SheepCorpse corpse = PlayObjectStorage.GetInstance().CreatePlayObjectByName(CORPSE_KEY, selfTransform.position, selfTransform.rotation, selfTransform.parent, false) as SheepCorpse;
		if (corpse != null)
		{
			corpse.SetVelocity(velocity);
		}

		Hide();
		return corpse;
	}

	public override void Deactivate()
	{
		body.velocity = Vector3.zero;
	}

	private void Hide()
	{
		PlayObjectStorage.GetInstance().DeactivatePlayObject(this);
	}
}
