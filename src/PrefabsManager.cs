using UnityEngine;

/// <summary>
/// Gives the prefabs the pool is bound to by their alias, which is their path in Resources
/// (for example "_obstacles/Runner").
/// </summary>
public class PrefabsManager
{
	private static PrefabsManager instance;

	public static PrefabsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PrefabsManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// The prefab under the alias, or null (logged) when Resources has none.
	/// </summary>
	public Object this[string alias]
	{
		get
		{
			Object prefab = Resources.Load(alias);
			if (prefab == null)
			{
				Debug.LogError("PrefabsManager: no prefab for alias " + alias);
			}
			return prefab;
		}
	}
}
