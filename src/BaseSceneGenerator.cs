using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the level generators. LevelController drives the one the level mode picks: it passes the
/// level's start offset, the level events and, each frame while a player exists, UpdateScene. The
/// base follows the edge up to which the level must be filled, lays a SceneInfo's objects out from
/// the pool and, when asked, trims runners that ran into a newly placed scene.
/// </summary>
public abstract class BaseSceneGenerator : MonoBehaviour
{
	private const string RUNNER_KEY = "_obstacles/Runner";

	/// <summary>
	/// How far ahead of the player the level is kept filled.
	/// </summary>
	[SerializeField]
	private float lookAhead = 35f;

	/// <summary>
	/// Where the level begins along x; LevelController sets it before LevelStart.
	/// </summary>
	[HideInInspector]
	public float offset;

	/// <summary>
	/// While set, AddObjects places nothing: the stretch is left empty (LevelGenerator keeps the
	/// record statue's surroundings clear this way).
	/// </summary>
	protected bool privateLock;

	private float edge;
	private bool paused;
	private readonly List<PlayObject> runners = new List<PlayObject>();

	/// <summary>
	/// When set, runners placed by earlier scenes that have run on into a newly placed scene go back
	/// to the pool, so they do not spoil its layout (the new scene is placed ahead of the screen).
	/// </summary>
	protected bool TrimRunners
	{
		get;
		set;
	}

	/// <summary>
	/// The x up to which the level must be filled: the player's x plus lookAhead, as of the last
	/// UpdateScene. It stays where it was while the generator is paused.
	/// </summary>
	protected float Edge
	{
		get { return edge; }
	}

	/// <summary>
	/// Forgets what the last level placed.
	/// </summary>
	protected void NewLevel()
	{
		edge = offset;
		paused = false;
		privateLock = false;
		runners.Clear();
	}

	/// <summary>
	/// The stretch a scene takes when placed at x. Squeeze (0..1) cuts that share of the empty space
	/// after the scene's last object, so squeezed scenes follow each other more closely; the layout
	/// of the objects themselves is kept.
	/// </summary>
	protected Bounds GetBounds(SceneInfo si, float x, float squeeze)
	{
		Vector2 size = si.RealSize;
		float content = si.ContentLength;
		float width = content + (size.x - content) * (1f - Mathf.Clamp01(squeeze));
		return new Bounds(new Vector3(x + width * 0.5f, size.y * 0.5f, 0f), new Vector3(width, size.y, 0f));
	}

	/// <summary>
	/// Places the scene's objects from the pool with the scene's origin at x and returns the scene's
	/// right edge (see GetBounds). While privateLock is set nothing is placed, but the edge is still
	/// returned so the stretch stays empty.
	/// </summary>
	protected float AddObjects(SceneInfo si, float x, float squeeze)
	{
		Bounds bounds = GetBounds(si, x, squeeze);
		if (privateLock)
		{
			return bounds.max.x;
		}

		if (TrimRunners)
		{
			TrimRunnersFrom(bounds.min.x);
		}

		PlayObjectStorage storage = PlayObjectStorage.GetInstance();
		SceneInfo.SceneObject[] objects = si.Objects;
		for (int i = 0; i < objects.Length; i++)
		{
			SceneInfo.SceneObject so = objects[i];
			Vector3 position = new Vector3(x + so.Position.x, so.Position.y, so.Position.z);
			PlayObject po = storage.CreatePlayObjectByName(so.KeyName, position, so.Rotation, null, false);
			if (po != null && po.GetKeyName() == RUNNER_KEY && !runners.Contains(po))
			{
				runners.Add(po);
			}
		}

		return bounds.max.x;
	}

	/// <summary>
	/// Sends back to the pool the runners this generator placed that are now at or past fromX.
	/// Runners already back in the pool are forgotten.
	/// </summary>
	private void TrimRunnersFrom(float fromX)
	{
		PlayObjectStorage storage = PlayObjectStorage.GetInstance();
		for (int i = runners.Count - 1; i >= 0; i--)
		{
			PlayObject runner = runners[i];
			if (runner == null || !runner.gameObject.active)
			{
				runners.RemoveAt(i);
			}
			else if (runner.PlayTransform.position.x >= fromX)
			{
				runners.RemoveAt(i);
				storage.DeactivatePlayObject(runner);
			}
		}
	}

	/// <summary>
	/// Stops the level filling (the Hermes battle): the edge stays where it is until Resume.
	/// </summary>
	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	public virtual void UnitySceneLoaded()
	{
	}

	public virtual void UnitySceneUnLoaded()
	{
		runners.Clear();
	}

	/// <summary>
	/// Reloads what the generator places from; the deriving generators load their scenes first.
	/// </summary>
	public virtual void UpdateResources()
	{
	}

	public virtual void LevelStart()
	{
		NewLevel();
	}

	public virtual void LevelEnd()
	{
		runners.Clear();
	}

	public virtual void PlayerDeathStart()
	{
	}

	public virtual void PlayerDeath()
	{
	}

	public virtual void PlayerFinish()
	{
	}

	/// <summary>
	/// Moves the edge on with the player, unless paused.
	/// </summary>
	public virtual void UpdateScene()
	{
		if (paused)
		{
			return;
		}

		GameInfo gi = GameInfo.GetInstance();
		PlayObject player = null != gi ? gi.Player : null;
		if (null != player)
		{
			edge = player.transform.position.x + lookAhead;
		}
	}
}
