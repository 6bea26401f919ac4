/*
 * Lends out child SpectatorScene groups and takes them back. The instance is found lazily by tag.
 * GetSpectatorScene picks a scene by weighted chance, shows it and returns it;
 * ReturnSpectatorScene hides it and parents it back under the manager.
 */
using UnityEngine;

public class SpectatorManager : MonoBehaviour
{
	private static SpectatorManager instance = null;

	public static SpectatorManager GetInstance()
	{
		if (instance == null)
		{
			instance = GameObject.FindGameObjectWithTag("SpectatorManager").GetComponent<SpectatorManager>();
		}
		return instance;
	}
	
	private const float UNIQUE_START = 400;
	private       bool  unique;

	public SpectatorScene GetSpectatorScene()
	{
		SpectatorScene[] scenes = GetComponentsInChildren<SpectatorScene>();
		
		
		// The flag is set before both loops, so every child scene, unique or not, takes part in
		// the draw.
		if (!unique)
			unique = true;

		float pointSum = 0;
		foreach (SpectatorScene scene in scenes)
		{
			if (unique || !scene.IsUnique())
				pointSum += scene.points;
		}

		float chance = (float)Spectator.random.NextDouble();
		float  point  = 0;
		SpectatorScene result = null;
		foreach (SpectatorScene scene in scenes)
		{
			if (unique || !scene.IsUnique())
			{
				float p = scene.points / pointSum;
				// Example: points 100 and 300 give shares 0.25 and 0.75, so a roll of 0.6 fails
				// the first and picks the second.
				if (point < chance && chance < point + p)
				{
					result = scene;
					break;
				}
				else
					point += p;
			}
		}

		result.Show();
		return result;
	}
	
	public void ReturnSpectatorScene(SpectatorScene scene)
	{
		// Unique scenes destroy themselves in Hide and return false, so they are not re-parented.
		if (scene.Hide())
		{
			Vector2 camPos = transform.position;
			scene.transform.position = new Vector3(camPos.x, camPos.y, scene.transform.position.z);
			scene.transform.parent = transform;
		}
	}
}
