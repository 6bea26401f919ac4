using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the short-lived sprite effects of the level: dust splashes where something hits the ground,
/// dust clouds behind sliding bodies, dust of collapsing buildings and named one-off effects
/// (explosions, bangs). Each effect is a copy of a prefab the scene sets, sized by the caller's
/// sprite scale and destroyed after effectLifeTime. A splash is skipped while maxSplashes splashes
/// are still alive, unless forced.
/// </summary>
public class EffectManager : MonoBehaviour
{
	private static EffectManager instance;

	/// <summary>
	/// The scene's manager; when the scene has none an empty one is made, which spawns nothing.
	/// </summary>
	public static EffectManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (EffectManager)FindObjectOfType(typeof(EffectManager));
			}
			if (instance == null)
			{
				instance = new GameObject("EffectManager").AddComponent<EffectManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// The pieces of one splash (a puff to each side), spawned together.
	/// </summary>
	[SerializeField]
	private Transform[] dustSplash;

	[SerializeField]
	private Transform dustCloud;

	[SerializeField]
	private Transform[] dustBuilding;

	/// <summary>
	/// The effects InstanceOf spawns, found by prefab name.
	/// </summary>
	[SerializeField]
	private Transform[] effects;

	[SerializeField]
	private float effectLifeTime = 1f;

	[SerializeField]
	private int maxSplashes = 8;

	/// <summary>
	/// The first piece of every splash spawned; destroyed ones are dropped when counting.
	/// </summary>
	private readonly List<Transform> splashes = new List<Transform>();

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Spawns a splash at position; null when skipped because too many splashes are alive.
	/// </summary>
	public Transform[] SpawDustSplash(Vector3 position, float scale, Transform parent = null, bool forceCreate = false)
	{
		splashes.RemoveAll(IsGone);
		if (!forceCreate && splashes.Count >= maxSplashes)
		{
			return null;
		}

		Transform[] pieces = SpawnAll(dustSplash, position, scale, parent);
		if (pieces.Length > 0)
		{
			splashes.Add(pieces[0]);
		}
		return pieces;
	}

	/// <summary>
	/// Spawns one dust cloud; null when the scene set none.
	/// </summary>
	public Transform SpawDustCloud(Vector3 position, float scale, Transform parent)
	{
		return Spawn(dustCloud, position, scale, parent);
	}

	public Transform[] SpawDustBuilding(Vector3 position, float scale, Transform parent)
	{
		return SpawnAll(dustBuilding, position, scale, parent);
	}

	/// <summary>
	/// Spawns the effect of that name at its prefab's size; null (logged) when there is none.
	/// </summary>
	public Transform InstanceOf(string effectName, Vector3 position)
	{
		if (effects != null)
		{
			foreach (Transform prefab in effects)
			{
				if (prefab != null && prefab.name == effectName)
				{
					return Spawn(prefab, position, 0f, null);
				}
			}
		}

		Debug.LogWarning("EffectManager: no effect " + effectName);
		return null;
	}

	private static bool IsGone(Transform t)
	{
		return t == null;
	}

	private Transform[] SpawnAll(Transform[] prefabs, Vector3 position, float scale, Transform parent)
	{
		List<Transform> spawned = new List<Transform>();
		if (prefabs != null)
		{
			foreach (Transform prefab in prefabs)
			{
				Transform t = Spawn(prefab, position, scale, parent);
				if (t != null)
				{
					spawned.Add(t);
				}
			}
		}
		return spawned.ToArray();
	}

	/// <summary>
	/// A copy of the prefab at position under parent; a positive scale is set as its sprite scale.
	/// </summary>
	private Transform Spawn(Transform prefab, Vector3 position, float scale, Transform parent)
	{
		if (prefab == null)
		{
			return null;
		}

		Transform t = (Transform)Instantiate(prefab, position, prefab.rotation);
		t.parent = parent;

		exSpriteBase sprite = t.GetComponent<exSpriteBase>();
		if (scale > 0f && sprite != null)
		{
			sprite.scale = new Vector2(scale, scale);
		}

		Destroy(t.gameObject, effectLifeTime);
		return t;
	}
}
