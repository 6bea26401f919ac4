using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the level scenes (SceneInfo prefabs) from Resources: the survival scenes, the sheep-line
/// scenes used while the player has lost the cloak or rides a sheep, and the scenes of each mission
/// level. Each call loads afresh, so the lists always match what Resources holds.
/// </summary>
public class ScenesManager
{
	private const string SURVIVAL_PATH = "Scenes/Survival";
	private const string SURVIVAL_SHEEP_LINE_PATH = "Scenes/SurvivalSheepLine";
	private const string MISSIONS_PATH = "Scenes/Missions/";

	private static ScenesManager instance;

	public static ScenesManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ScenesManager();
			}
			return instance;
		}
	}

	public SceneInfo[] SurvivalScenes
	{
		get { return LoadScenes(SURVIVAL_PATH); }
	}

	public SceneInfo[] SurvivalScenesSheepLine
	{
		get { return LoadScenes(SURVIVAL_SHEEP_LINE_PATH); }
	}

	/// <summary>
	/// The scenes of a mission level ("Scenes/Missions/pack_level/"), in name order: a mission is laid
	/// out in that order.
	/// </summary>
	public SceneInfo[] GetMissionScenes(int levelPack, int level)
	{
		List<SceneInfo> list = new List<SceneInfo>(LoadScenes(MISSIONS_PATH + levelPack + "_" + level));
		list.Sort(CompareNames);
		return list.ToArray();
	}

	private static int CompareNames(SceneInfo a, SceneInfo b)
	{
		return string.CompareOrdinal(a.name, b.name);
	}

	/// <summary>
	/// Every prefab under the path that carries a SceneInfo; other objects there are skipped.
	/// </summary>
	private static SceneInfo[] LoadScenes(string path)
	{
		Object[] loaded = Resources.LoadAll(path, typeof(GameObject));
		List<SceneInfo> scenes = new List<SceneInfo>(loaded.Length);
		foreach (Object obj in loaded)
		{
			SceneInfo si = ((GameObject)obj).GetComponent<SceneInfo>();
			if (si != null)
			{
				scenes.Add(si);
			}
		}
		return scenes.ToArray();
	}
}
