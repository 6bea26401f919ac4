using UnityEngine;

/// <summary>
/// The row of building scenes behind the stadium. As the camera moves, a scene left behind is put
/// at the far end of the row, whole again, like the other background layers recycle their pieces.
/// Hermes' anger throws every building down; a new level puts them all back up.
/// </summary>
public class BuildingManagers : MonoBehaviour, IBackgroundLayer
{
	public static BuildingManagers Instance { get; private set; }

	private BuildingScene[] scenes;

	private void Awake()
	{
		Instance = this;
		scenes = GetComponentsInChildren<BuildingScene>();
	}

	/// <summary>
	/// Puts every building back up.
	/// </summary>
	public void ShowUp()
	{
		for (int i = 0; i < scenes.Length; i++)
		{
			Restore(scenes[i]);
		}
	}

	/// <summary>
	/// Shakes and throws down every building.
	/// </summary>
	public void ThrowDown()
	{
		for (int i = 0; i < scenes.Length; i++)
		{
			scenes[i].ThrowDown();
		}
	}

	/// <summary>
	/// Moving right, a scene whose right border is left of px goes after the rightmost scene;
	/// moving left, a scene whose left border is right of px goes before the leftmost one.
	/// </summary>
	public void UpdateLayer(float dx, float px)
	{
		if (scenes.Length < 2)
		{
			return;
		}

		for (int i = 0; i < scenes.Length; i++)
		{
			BuildingScene scene = scenes[i];
			Transform t = scene.transform;
			Vector3 pos = t.position;

			if (dx > 0 && pos.x + scene.RightBorder < px)
			{
				pos.x = FindRight() - scene.LeftBorder;
			}
			else if (dx < 0 && pos.x + scene.LeftBorder > px)
			{
				pos.x = FindLeft() - scene.RightBorder;
			}
			else
			{
				continue;
			}

			t.position = pos;
			Restore(scene);
		}
	}

	private void Restore(BuildingScene scene)
	{
		scene.Normalize();
		foreach (Building building in scene.GetComponentsInChildren<Building>())
		{
			building.ShowUp();
		}
	}

	private float FindRight()
	{
		float max = float.MinValue;
		for (int i = 0; i < scenes.Length; i++)
		{
			max = Mathf.Max(max, scenes[i].transform.position.x + scenes[i].RightBorder);
		}
		return max;
	}

	private float FindLeft()
	{
		float min = float.MaxValue;
		for (int i = 0; i < scenes.Length; i++)
		{
			min = Mathf.Min(min, scenes[i].transform.position.x + scenes[i].LeftBorder);
		}
		return min;
	}
}
